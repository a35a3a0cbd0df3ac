/*
 * Sign-in page: its XAML binds to a new SignInPageViewModel, created with each page.
 */
using NorlaTro.Helpers;
using NorlaTro.ViewModels;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : GradientContentPage
    {
        public SignInPage()
        {
            InitializeComponent();
            BindingContext = new SignInPageViewModel();
        }
    }
}
