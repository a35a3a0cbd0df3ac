/*
 * Builds a compiled-XAML page backed by its own new CheckMemberVspaceViewModel.
 */
using Xamarin.Forms;
using NorlaTro.ViewModels;
using Xamarin.Forms.Xaml;
using NorlaTro.Helpers;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckMemberVspacePage : GradientContentPage
    {
        public CheckMemberVspacePage()
        {
            InitializeComponent();
            var vm = new CheckMemberVspaceViewModel();
            // Elements declared in the XAML inherit this binding context, so their bindings
            // resolve against this view model.
            BindingContext = vm;
        }
    }
}
