/*
 * Bindable item model with four string properties that start empty rather than null. Each setter
 * goes through SetProperty, so bound views are told of changes.
 */
namespace EthCord.Models
{
    public class Item : BaseDataObject
    {
        private string name = string.Empty;

        private string text = string.Empty;

        private string description = string.Empty;

        private string imageName = string.Empty;

        /// <summary>
        /// This constructor still runs the base constructor, so every Item gets its own new Id.
        /// </summary>
        public Item()
        {

        }

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value); }
        }

        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        public string ImageName
        {
            get { return imageName; }
            set { SetProperty(ref imageName, value); }
        }
    }
}
