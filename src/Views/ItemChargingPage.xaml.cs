/*
 * Builds one grid row per entry in App.app.Chargings, each with a type label, a progress bar
 * handed back to that entry, and a stop button. The finished grid goes into layoutStack once the
 * XAML part has loaded.
 */
using EthCord.Models;
using EthCord.ViewModels;
using Xamarin.Forms;

namespace EthCord.Views {
    public partial class ItemChargingPage : ContentPage {

        private ItemDetailViewModel viewModel;

        public ItemChargingPage() {
            InitializeComponent();
        }

        public ItemChargingPage(ItemDetailViewModel viewModel) {
            // Runs first so that layoutStack is set before the grid is added at the end.
            InitializeComponent();
            this.viewModel = viewModel;

            int chargingCount = App.app.Chargings.Count;
            Grid grid = new Grid();
            grid.ColumnDefinitions = new ColumnDefinitionCollection();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // Column 1 keeps the default one star, so the widths split 0.25:1:0.15. Of 1.4 stars
            // the label gets about 18%, the bar about 71% and the button about 11%.
            grid.ColumnDefinitions[0].Width = new GridLength(0.25, GridUnitType.Star);
            grid.ColumnDefinitions[2].Width = new GridLength(0.15, GridUnitType.Star);
            grid.RowDefinitions = new RowDefinitionCollection();

            for (int i = 0; i < chargingCount; i++) {
                grid.RowDefinitions.Add(new RowDefinition());
                Charging charging = App.app.Chargings[i];
                // A null or out-of-range entry ends the loop, so later entries get no row, and the
                // row definition added above stays in the grid.
                if (charging == null || charging.Type < Charging.TYPEMIN || charging.Type > Charging.TYPEMAX) {
                    break;
                }

                Label label = new Label();
                switch (charging.Type) {
                    case Charging.TYPE220V:
                        label.Text = "220V";
                        break;
                    case Charging.TYPE380V:
                        label.Text = "380V";
                        break;
                    case Charging.TYPEUSB:
                        label.Text = "USB";
                        break;
                    case Charging.TYPEIC:
                        label.Text = "IC";
                        break;
                }
                grid.Children.Add(label, 0, i);

                ProgressBar progressBar = new ProgressBar();
                grid.Children.Add(progressBar, 1, i);
                App.app.Chargings[i].Progress = progressBar;

                Button button = new Button();
                button.Text = "X";
                // The lambda captures this iteration's charging, so each button stops only its own
                // row's entry.
                button.Clicked += (sender, e) => charging.Stop();
                grid.Children.Add(button, 2, i);
            }

            layoutStack.Children.Add(grid);
        }
    }
}
