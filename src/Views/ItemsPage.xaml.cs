/*
 * Start page that binds its list to an ItemsViewModel and, on a row tap, opens SettingsPage for
 * the item named Settings or ItemDetailPage for any other, both given the item in an
 * ItemDetailViewModel; Add opens NewItemPage.
 */
using EthCord.Models;
using EthCord.ViewModels;
using System;
using Xamarin.Forms;

namespace EthCord.Views
{
    public partial class ItemsPage : ContentPage
    {
        public ItemsPage()
        {
            InitializeComponent();

            BindingContext = new ItemsViewModel();
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            Item item = args.SelectedItem as Item;
            // Setting SelectedItem to null below raises this handler again with no item, and this
            // return ends that second pass.
            if (item == null)
                return;

            // Deselected so the same item can be chosen again.
            ((ListView)sender).SelectedItem = null;

            if (item.Name == "Settings")
                await Navigation.PushAsync(new SettingsPage(new ItemDetailViewModel(item)));
            else
                await Navigation.PushAsync(new ItemDetailPage(new ItemDetailViewModel(item)));
        }

        async void AddItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new NewItemPage());
        }
    }
}
