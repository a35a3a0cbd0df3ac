/*
 * Turns taps on announcement list items into navigation: each announce's an_type and an_action
 * choose between a detail page, the holiday page, a view page created by name, or the system
 * browser. Failures thrown while choosing or starting the action are shown in an alert.
 */
using System;
using NorlaTro.ViewModels;
using NorlaTro.Helpers;
using NorlaTro.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsPage : GradientContentPage
    {
        public NewsPage()
        {
            InitializeComponent();

            NewsViewModel view = new NewsViewModel();
            this.BindingContext = view;
        }
        public object GetInstance(string strFullyQualifiedName)
        {
            Type type = Type.GetType(strFullyQualifiedName);
            return Activator.CreateInstance(type);
        }
        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var announce = e.Item as Announce;
            if (announce == null) return;

            try
            {
                // ToUpper makes the type match case-insensitively, so "ViewDetail" and
                // "VIEWDETAIL" both open the detail page by objid.
                if (announce.an_type.ToUpper() == "VIEWDETAIL")
                { 
                    Shell.Current.Navigation.PushAsync(new NewsDetailPage(announce.objid));
                    Shell.Current.FlyoutIsPresented = false;
                }
                else if (announce.an_type.ToUpper()=="VIEW" && announce.an_action== "HolidayOfYearPage")
                {
                    // This check must come before the generic VIEW branch, because this page is
                    // built with the announce's title rather than created by name.
                    Shell.Current.Navigation.PushAsync(new HolidayOfYearPage(announce.an_title));
                    Shell.Current.FlyoutIsPresented = false;
                }
                else if (announce.an_type.ToUpper() == "VIEW" )
                {
                    // For example, an an_action of "AboutPage" resolves to
                    // "NorlaTro.Views.AboutPage", which needs a public parameterless constructor.
                    var AppPage = GetInstance("NorlaTro.Views." + announce.an_action);
                    Shell.Current.Navigation.PushAsync(AppPage as Xamarin.Forms.Page);
                    Shell.Current.FlyoutIsPresented = false;
                }
                else
                {
                    // action URL
                    var uri = new Uri(announce.an_action);
                    // Any an_type other than VIEW or VIEWDETAIL treats an_action as an absolute
                    // URL; a malformed one throws from new Uri.
                    BrowserLaunchOptions browserLaunchOptions = new BrowserLaunchOptions()
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Hide
                    };

                    Browser.OpenAsync(uri, browserLaunchOptions);
                }
            }
            catch (Exception ex)
            {
                // Catches a null an_type, an unresolvable page name or a bad URL, and shows the
                // exception message.
                Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
            }



        }
    }
}
