/*
 * Lets the user edit the app's server path. The view-model constructor builds a two-column grid in
 * code with a label and an entry prefilled from App.app.ServerPath. It adds the grid and an Apply
 * button to the XAML's layoutStack, and the button writes the entry's text back.
 */
using EthCord.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EthCord.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        Entry entryServerPath;

        /// <summary>
        /// This constructor only loads the XAML, so the server path controls appear only when the
        /// other constructor is used.
        /// </summary>
        public SettingsPage ()
		{
			InitializeComponent ();
		}

        public SettingsPage(ItemDetailViewModel viewModel)
        {
            InitializeComponent();
            Grid gridSettings = new Grid();
            //Define number and size of columns
            gridSettings.ColumnDefinitions = new ColumnDefinitionCollection();
            gridSettings.ColumnDefinitions.Add(new ColumnDefinition());
            gridSettings.ColumnDefinitions.Add(new ColumnDefinition());
            // Column 0 gets 0.25 star and column 1 keeps the default 1 star, so the label takes
            // 0.25 / 1.25 = 20% of the width.
            gridSettings.ColumnDefinitions[0].Width = new GridLength(0.25, GridUnitType.Star);
            gridSettings.RowDefinitions = new RowDefinitionCollection();
            Label labelServerPath = new Label();
            labelServerPath.Text = "Srv Path:";
            gridSettings.Children.Add(labelServerPath, 0, 0);
            entryServerPath = new Entry();
            entryServerPath.Text = App.app.ServerPath;
            gridSettings.Children.Add(entryServerPath, 1, 0);
            Button buttonApply = new Button();
            buttonApply.Text = "Apply";
            buttonApply.Clicked += buttonApply_Clicked;
            layoutStack.Children.Add(gridSettings);
            layoutStack.Children.Add(buttonApply);
        }

        private void buttonApply_Clicked(object sender, EventArgs e)
        {
            // Typing alone changes nothing; ServerPath is set only here, to the text exactly as
            // entered.
            App.app.ServerPath = entryServerPath.Text;
        }
    }
}
