/*
 * Builds an item detail page bound to an ItemDetailViewModel and, only for an item named "Charge",
 * adds charging controls to layoutStack in code. The controls are a mode label, a 2x2 grid of four
 * charge-type buttons, a row with a 0–10 slider and an mm:ss label, and a charge button. Each type
 * button checks App.app.ChargingGet for an existing charging of that type: if one exists it opens
 * ItemChargingPage, otherwise it stores the type in chargeMode. The slider writes chargeDurability
 * in seconds, and the charge button passes both values to App.app.ChargingAdd before navigating.
 */
using EthCord.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EthCord.ViewModels;

namespace EthCord.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailPage : ContentPage
    {
        /// <summary>
        /// Kept alongside BindingContext so the click handlers can pass the same view model to each
        /// ItemChargingPage they push.
        /// </summary>
        ItemDetailViewModel viewModel;

        /// <summary>
        /// labelMode, labelTime and sliderTime are created only in the "Charge" branch of the
        /// constructor, so they stay null for other items.
        /// </summary>
        Label labelMode;
        Label labelTime;
        Slider sliderTime;


        /// <summary>
        /// Stays -1 until one of the four type buttons records a Charging type constant.
        /// </summary>
        int chargeMode = -1; // 2..5
        /// <summary>
        /// Charge length in whole seconds, set only by the slider handler, so it is 0 if the slider
        /// is never moved.
        /// </summary>
        int chargeDurability;

        /// <summary>
        /// Parameterless constructor that loads only the XAML, with no view model and no charging
        /// controls.
        /// </summary>
        public ItemDetailPage()
        {
            InitializeComponent();
        }

        public ItemDetailPage(ItemDetailViewModel viewModel)
        {
            chargeMode = -1;

            InitializeComponent();

            // Assigns the binding context and the field in one statement so XAML bindings and the
            // handlers see the same object.
            BindingContext = this.viewModel = viewModel;

            // The controls below are created only when the item's name is exactly "Charge".
            if(this.viewModel.Item.Name == "Charge")
            {
                // Add comps

                // Labels
                labelMode = new Label();
                labelMode.Text = "Выберите тип зарядки";
                labelMode.FontSize = 24;
                labelMode.HorizontalTextAlignment = TextAlignment.Center;
                layoutStack.Children.Add(labelMode);

                // Button 'Voltage'
                Grid gVoltage = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { },
                        new ColumnDefinition { }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { },
                        new RowDefinition { }
                    }
                };

                // Button voltage set 220
                Button btnVoltage = new Button();
                btnVoltage.Text = "220 V";
                btnVoltage.Image = "btn220.png";
                btnVoltage.Clicked += Button220_Clicked;
                // Children.Add(view, left, top) takes column then row, so the four buttons fill
                // cells (0,0), (1,0), (0,1) and (1,1).
                gVoltage.Children.Add(btnVoltage, 0, 0);

                // Button 380
                btnVoltage = new Button();
                btnVoltage.Text = "380 V";
                btnVoltage.Image = "btn380.png";
                btnVoltage.Clicked += Button380_Clicked;
                gVoltage.Children.Add(btnVoltage, 1, 0);

                // Button 'USBUP'
                btnVoltage = new Button();
                btnVoltage.Text = "USB 1";
                btnVoltage.Image = "btnUSB.png";
                btnVoltage.Clicked += ButtonUSB1_Clicked;
                gVoltage.Children.Add(btnVoltage, 0, 1);

                // Button 'IC'
                btnVoltage = new Button();
                btnVoltage.Text = "IC";
                btnVoltage.Image = "btnIC.png";
                btnVoltage.Clicked += ButtonIC_Clicked;
                gVoltage.Children.Add(btnVoltage, 1, 1);

                layoutStack.Children.Add(gVoltage);

                // Charge time grid
                Grid gTime = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { },
                        new ColumnDefinition { },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { },
                        new RowDefinition { }
                    }
                };
                // The second column keeps the default width of 1 star, so the first column gets
                // 0.15/1.15 of the width, about 13%.
                gTime.ColumnDefinitions[0].Width = new GridLength(0.15, GridUnitType.Star);

                Label labelTmp = new Label();
                labelTmp.Text = "Время";
                gTime.Children.Add(labelTmp, 0, 0);
                labelTmp = new Label();
                // Right-aligned caption above the slider showing its maximum of 10 minutes.
                labelTmp.Text = "10:00";
                labelTmp.HorizontalTextAlignment = TextAlignment.End;
                gTime.Children.Add(labelTmp, 1, 0);

                labelTime = new Label();
                labelTime.Text = "00:00";
                gTime.Children.Add(labelTime, 0, 1);

                // Arguments are minimum, maximum and initial value, and the value is read as
                // minutes.
                sliderTime = new Slider(0, 10, 0);
                gTime.Children.Add(sliderTime, 1, 1);
                sliderTime.ValueChanged += OnTimeSlider_Slide;

                layoutStack.Children.Add(gTime);
                

                // Button 'ChargeNow'
                Button btnNow = new Button();
                btnNow.Text = "Зарядить!";
                btnNow.Image = "charge.png";
                btnNow.Clicked += ButtonChargeNow_Clicked;
                layoutStack.Children.Add(btnNow);
            }
        }

        // Slider for choosing the time
        void OnTimeSlider_Slide(object sender, ValueChangedEventArgs e)
        {
            labelTime.Text = sliderTime.Value.ToString();

            // Calculating minutes and seconds
            double slivalue = sliderTime.Value;
            // Example: a slider value of 3.47 truncates to 3 minutes and leaves a fraction of
            // 0.47.
            double minutes = slivalue;

            minutes = System.Math.Truncate(minutes);
            double fraction = slivalue - minutes;

            // 0.47 * 60 = 28.2 truncates to 28 seconds, and integer division then rounds down to a
            // multiple of 5, giving 25.
            int seconds = (int)System.Math.Truncate(fraction * 60);
            seconds = (seconds / 5) * 5;

            // The "0#" format pads to two digits, so 3 minutes and 25 seconds display as "03:25".
            labelTime.Text = minutes.ToString("0#") + ":";
            labelTime.Text += seconds.ToString("0#");


            // For the example this gives 3 * 60 + 25 = 205 seconds.
            chargeDurability = (int)minutes * 60 + seconds;
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            string str = App.DoHttpRequest("http://192.168.0.102:8080/");

            if (str.Length > 0)
            {
                Button btnNew = new Button();
                btnNew.Text = "New";
                layoutStack.Children.Add(btnNew);
            }
        }

        async void Button220_Clicked(object sender, EventArgs e)
        {
            // When a charging of this type already exists, the handler opens its page instead of
            // selecting the type.
            if (App.app.ChargingGet(Charging.TYPE220V) != null) {
                await Navigation.PushAsync(new ItemChargingPage(viewModel));
                return;
            }

            chargeMode = Charging.TYPE220V;
            labelMode.Text = "220V";
        }

        async void Button380_Clicked(object sender, EventArgs e)
        {
            if (App.app.ChargingGet(Charging.TYPE380V) != null) {
                await Navigation.PushAsync(new ItemChargingPage(viewModel));
                return;
            }

            chargeMode = Charging.TYPE380V;
            labelMode.Text = "380V";
        }

        async void ButtonUSB1_Clicked(object sender, EventArgs e)
        {
            if (App.app.ChargingGet(Charging.TYPEUSB) != null) {
                await Navigation.PushAsync(new ItemChargingPage(viewModel));
                return;
            }

            chargeMode = Charging.TYPEUSB;
            labelMode.Text = "USB";
        }

        async void ButtonIC_Clicked(object sender, EventArgs e)
        {
            if (App.app.ChargingGet(Charging.TYPEIC) != null) {
                await Navigation.PushAsync(new ItemChargingPage(viewModel));
                return;
            }
            chargeMode = Charging.TYPEIC;
            labelMode.Text = "IC";
        }

        async void ButtonChargeNow_Clicked(object sender, EventArgs e)
        {
            // The constructor arguments are hours, minutes and seconds, so all of the duration
            // goes into seconds.
            TimeSpan tm = new TimeSpan(0, 0, chargeDurability);
            // Adds the charging with the current chargeMode before pushing the page that displays
            // it.
            App.app.ChargingAdd(tm, chargeMode);

            await Navigation.PushAsync(new ItemChargingPage(viewModel));
        }
    }
}
