/*
 * Lets the user scan a QR code or one of four barcode formats and exposes the decoded text as
 * QrCode for binding. ScanQrCodeCommand runs OnScanQrCode, which pushes a ZXing scanner page onto
 * the main page's navigation stack. The scanner's result handler later writes QrCode and pops that
 * page, so the value arrives after the command method has already returned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using ZXing.Mobile;
using ZXing;

namespace NorlaTro.ViewModels
{
    public class ScanShopAndDropSeViewModel : BaseViewModel
    {
        public ScanShopAndDropSeViewModel()
        {
            IsLoading = false;
            ScanQrCodeCommand = new Command(OnScanQrCode);
        }
        string qrCode;
        public string QrCode
        {
            get
            {
                return qrCode;
            }
            set
            {
                qrCode = value;
                OnPropertyChanged("QrCode");
            }
        }
        public ICommand ScanQrCodeCommand { get; protected set; }
        public async void OnScanQrCode()
        {
            try
            {
                // Limits decoding to QR, Code 39, EAN-8, EAN-13 and Code 128, and asks ZXing to
                // use the platform's native scanner.
                var option = new MobileBarcodeScanningOptions
                {
                    PossibleFormats = new List<BarcodeFormat>
                    {
                        BarcodeFormat.QR_CODE,
                        BarcodeFormat.CODE_39,
                        BarcodeFormat.EAN_8,
                        BarcodeFormat.EAN_13,
                        BarcodeFormat.CODE_128,
                    },
                    UseNativeScanning = true,
                };

                // Passing null for the overlay leaves the scanner page with no custom overlay.
                var myQRPage = new ZXingScannerPage(option, null)
                {
                    Title = "Scan Qr Code"
                };

                myQRPage.OnScanResult += (result) =>
                {
                    // Stops scanning first so that later frames raise no more results while the
                    // page is closing.
                    myQRPage.IsScanning = false;
                    // The result can arrive off the UI thread, so the bound property update and
                    // the pop both run on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        QrCode = result.Text;
                        Application.Current.MainPage.Navigation.PopAsync();
                    });
                };

                await Application.Current.MainPage.Navigation.PushAsync(myQRPage);
            }
            catch (Exception ex)
            {
                // Errors from building or pushing the scanner page are shown as an alert carrying
                // the exception message.
                await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
            }

        }
    }
}
