/*
 * Binds the page to a new ForgotPasswordViewModel and wires each entry's Completed event so that
 * pressing return moves focus from EntEmpcode through to EntConfirmPassword, then runs the submit
 * command.
 */
using NorlaTro.Helpers;
using NorlaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ForgotPasswordPage : GradientContentPage
	{
        public ForgotPasswordPage()
        {
            // This must run before the handlers below, because it creates the Ent entry fields
            // from the XAML.
            InitializeComponent();

            // The view model is also kept in a local so the last handler can reach SubmitCommand.
            var vm = new ForgotPasswordViewModel();
            BindingContext = vm;

            // Keyboard focus navigation
            EntEmpcode.Completed += (s, e) => EntCardid.Focus();
            EntCardid.Completed += (s, e) => EntMobile.Focus();
            EntMobile.Completed += (s, e) => EntOtp.Focus();
            EntOtp.Completed += (s, e) => EntPassword.Focus();
            EntPassword.Completed += (s, e) => EntConfirmPassword.Focus();
            EntConfirmPassword.Completed += (s, e) => vm.SubmitCommand.Execute(null);
        }
    }
}
