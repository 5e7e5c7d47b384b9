/*
 * Page for creating an Item. It shows a prefilled item, and on save it broadcasts that item under
 * "AddItem" and returns to the root page.
 */
using EthCord.Models;
using System;
using Xamarin.Forms;

namespace EthCord.Views
{
    public partial class NewItemPage : ContentPage
    {
        public Item Item { get; set; }

        public NewItemPage()
        {
            InitializeComponent();

            Item = new Item
            {
                Text = "Item name",
                Description = "This is a nice description"
            };

            // Bindings resolve against the page, so XAML paths reach the fields through Item.
            BindingContext = this;
        }

        async void Save_Clicked(object sender, EventArgs e)
        {
            MessagingCenter.Send(this, "AddItem", Item);
            await Navigation.PopToRootAsync();
        }
    }
}
