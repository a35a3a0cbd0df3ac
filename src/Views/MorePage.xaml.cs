/*
 * Menu page bound to a MoreViewModel that reacts to taps on its list of Menu items. A VIEW item's
 * action is resolved by reflection to a page class under NorlaTro.Views, which is pushed onto the
 * Shell navigation stack before the flyout is closed. Any other item's action is parsed as a URI
 * and opened in the system-preferred browser. Exceptions thrown synchronously in either branch are
 * shown in an alert.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using NorlaTro.Helpers;
using NorlaTro.Models;
using NorlaTro.ViewModels;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePage : GradientContentPage
    {
        public MorePage()
        {
            InitializeComponent();

            var viewModel = new MoreViewModel();
            BindingContext = viewModel;
        }

        public object GetInstance(string strFullyQualifiedName)
        {
            // Without an assembly-qualified name, Type.GetType searches only the calling assembly
            // and core library, and Activator.CreateInstance needs a public parameterless
            // constructor.
            Type type = Type.GetType(strFullyQualifiedName);
            return Activator.CreateInstance(type);
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            NorlaTro.Models.Menu item = e.Item as NorlaTro.Models.Menu;
            if (item != null)
            {
                try
                {
                    // menutype is upper-cased first, so "view" and "View" also match.
                    if (item.menutype.ToUpper() == "VIEW")
                    {
                        // menuaction must be a bare, case-sensitive class name under
                        // NorlaTro.Views.
                        object newObject = GetInstance("NorlaTro.Views." + item.menuaction);
                        Shell.Current.Navigation.PushAsync(newObject as Page);
                        Shell.Current.FlyoutIsPresented = false;
                    }
                    else
                    {
                        var uri = new Uri(item.menuaction);
                        var options = new Xamarin.Essentials.BrowserLaunchOptions
                        {
                            LaunchMode = BrowserLaunchMode.SystemPreferred,
                            TitleMode = BrowserTitleMode.Hide
                        };
                        Xamarin.Essentials.Browser.OpenAsync(uri, options);
                    }
                }
                catch (Exception ex)
                {
                    Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
                }
            }
        }
    }
}
