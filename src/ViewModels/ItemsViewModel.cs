using EthCord.Models;
using EthCord.Views;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace EthCord.ViewModels
{
    public class ItemsViewModel
    {
        /// <summary>
        /// Charge and Settings are chosen by Name; the list shows Text and Description.
        /// </summary>
        public ObservableCollection<Item> Items { get; set; } = new ObservableCollection<Item>
        {
            new Item { Name = "Charge", Text = "Charge", Description = "Timed charge on the bench", ImageName = "charge.png" },
            new Item { Name = "Settings", Text = "Settings", Description = "Bench address" }
        };

        public ItemsViewModel()
        {
            MessagingCenter.Subscribe<NewItemPage, Item>(this, "AddItem", (page, item) => Items.Add(item));
        }
    }
}
