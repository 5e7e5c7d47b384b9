/*
 * Launches the activity that hosts the shared Forms app, then after loading it cycles Wi-Fi: it
 * turns Wi-Fi on if it is off, or turns it off and straight back on.
 */
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;

using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace EthCord.Droid
{
    /// <summary>
    /// Screen size and orientation changes are handled in place, so rotating does not recreate the
    /// activity or rerun the Wi-Fi cycling in OnCreate.
    /// </summary>
    [Activity(Label = "EthCord - Charge", Theme = "@style/MyTheme", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Both layouts must be set before base.OnCreate, which builds the tab bar and toolbar
            // from them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
            
            WifiManager wifi = (WifiManager)GetSystemService(Context.WifiService);
            // Operação Bug do Wifi na aplicação : Ligar e Desligar
            if (!wifi.IsWifiEnabled) {
                wifi.SetWifiEnabled(true);                
            } 
            else {
                wifi.SetWifiEnabled(false);
                wifi.SetWifiEnabled(true);
            }
        }
    }
}
