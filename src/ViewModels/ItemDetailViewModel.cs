/*
 * Wraps a chosen Item for its detail page, giving the page the item's Text as Title.
 */
using EthCord.Models;

namespace EthCord.ViewModels
{
    public class ItemDetailViewModel
    {
        public Item Item { get; set; }

        public string Title { get; set; }

        public ItemDetailViewModel(Item item)
        {
            Item = item;
            Title = item.Text;
        }
    }
}
