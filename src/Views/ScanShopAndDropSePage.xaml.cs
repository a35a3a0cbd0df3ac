/*
 * Gives each page its own new view model as binding context, and runs that view model's QR scan
 * command whenever the code entry is completed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorlaTro.ViewModels;
using NorlaTro.Helpers;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanShopAndDropSePage : GradientContentPage
    {
        public ScanShopAndDropSePage()
        {
			// This must run first: it loads the XAML and sets EntQrCode, which would otherwise be
			// null when the handler is attached below.
			InitializeComponent();
            ScanShopAndDropSeViewModel vm = new ScanShopAndDropSeViewModel();
            BindingContext = vm;
            EntQrCode.Completed += delegate
            {
                vm.ScanQrCodeCommand.Execute(null);
            };
        }
    }
}
