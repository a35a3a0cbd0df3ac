/*
 * Sign-up page: its XAML binds to a new SignUpPageViewModel, created with each page.
 */
using NorlaTro.Helpers;
using NorlaTro.ViewModels;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : GradientContentPage
    {
        public SignUpPage()
        {
            InitializeComponent();
            BindingContext = new SignUpPageViewModel();
        }
    }
}
