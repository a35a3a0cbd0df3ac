/*
 * Shows the user's remaining amount against their credit amount as a progress bar, and draws the
 * given qrcode's value as a QR image when that value is not empty. The constructor binds a new
 * view model, sets the page title, fills the bar and then builds the image.
 */
using System;
using NorlaTro.Helpers;
using NorlaTro.Models;
using NorlaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateQrcodePage : GradientContentPage
    {
        Qrcode Item { get; set; }

        public CreateQrcodePage(UserProfiles user, Qrcode qrcode, string title)
        {
            this.InitializeComponent();

            var viewModel = new CreateQrcodeViewModel();
            BindingContext = viewModel;
            viewModel.User = user;
            Item = qrcode;
            Title = title;

            try
            {
                // A credit amount of zero or less skips the division and leaves the bar empty.
                if (user.credit_amt > 0)
                {
                    progressBar.Progress = (double)(user.remain_amt / user.credit_amt);
                }
                else { progressBar.Progress = 0; }
            }
            catch
            {
                // Any exception, such as a null user, also leaves the bar empty.
                progressBar.Progress = 0;
            }

            if (string.IsNullOrEmpty(Item.qrcodevalue) == false)
            {
                ShowQrcode();
            }
        }

        public override bool IsAppearing()
        {
            return true;
        }

        private async void ShowQrcode()
        {
            try
            {
                if(string.IsNullOrEmpty(Item.qrcodevalue) == false)
                {
                    var qrcode = new ZXing.Net.Mobile.Forms.ZXingBarcodeImageView
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    };
                    qrcode.BarcodeFormat = ZXing.BarcodeFormat.QR_CODE;
                    // The image is rendered at 500 by 500 and then stretched to fill the host
                    // view.
                    qrcode.BarcodeOptions.Width = 500;
                    qrcode.BarcodeOptions.Height = 500;
                    qrcode.BarcodeValue = Item.qrcodevalue;
                    // This replaces whatever QrcodeShow held before.
                    QrcodeShow.Content = qrcode;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Empty Qrcode!!", "OK");
                }
            }
            catch
            {

            }
        }
    }

}
