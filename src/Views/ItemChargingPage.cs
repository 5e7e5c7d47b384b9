/*
 * Loads the page's XAML markup into this ContentPage and binds the layout named layoutStack to a
 * field for the other part of the class.
 */
#pragma warning disable 1591

namespace EthCord.Views {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("C:\\Users\\Dev\\Documents\\Visual Studio 2017\\Projects\\EthCord\\EthCord\\EthCord\\Views\\I" +
        "temChargingPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ItemChargingPage : global::Xamarin.Forms.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        global::Xamarin.Forms.StackLayout layoutStack;
        
        /// <summary>
        /// Must run before layoutStack is used, because the field stays null until FindByName
        /// resolves it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ItemChargingPage));
            layoutStack = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "layoutStack");
        }
    }
}
#pragma warning restore 1591
