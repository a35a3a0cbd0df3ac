/*
 * Builds the payment history page from compiled XAML and binds it to a new view model carrying the
 * given user.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorlaTro.Helpers;
using NorlaTro.Models;
using NorlaTro.ViewModels;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentHistoryPage : GradientContentPage
	{
        public PaymentHistoryPage(UserProfiles user)
        {
            InitializeComponent();

            var viewModel = new PaymentHistoryViewModel();
            BindingContext = viewModel;
            // The user is assigned after the view model becomes the BindingContext, so the page is
            // already bound when User changes.
            viewModel.User = user;
        }
    }
}
