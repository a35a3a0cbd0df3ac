/*
 * Creates the page's view model, binds it as the page's data source, and runs its scan command
 * when the QR code entry is completed.
 */
using NorlaTro.Helpers;
using NorlaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanShopAndDropRcPage : GradientContentPage
    {
        public ScanShopAndDropRcPage()
        {
            InitializeComponent();

            ScanShopAndDropRcViewModel vm = new ScanShopAndDropRcViewModel();
            BindingContext = vm;

            // Completed fires when the user confirms the entry's text, so the scan runs then and
            // not on each keystroke.
            EntQrCode.Completed += (sender, e) => {
                vm.ScanQrCodeCommand.Execute(null);
            };
        }
    }
}
