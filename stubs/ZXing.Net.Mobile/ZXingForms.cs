// Stand-in for ZXing.Net.Mobile and ZXing.Net.Mobile.Forms (not served here): the phone's barcode
// scanner and QR view, on the served ZXing.Net. The scanner page, once it appears, reports the
// code that the run holds up to the camera (PHONE_SCANNER_CODE); the image view encodes its value
// with ZXing.Net into the matrix a renderer would draw.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
        public bool UseNativeScanning { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public ZXingScannerPage(ZXing.Mobile.MobileBarcodeScanningOptions options = null, View customOverlay = null)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var code = Environment.GetEnvironmentVariable("PHONE_SCANNER_CODE");
            if (!string.IsNullOrEmpty(code))
                Task.Run(() => OnScanResult?.Invoke(new Result(code, null, null, BarcodeFormat.QR_CODE)));
        }
    }

    public class ZXingBarcodeImageView : Image
    {
        string barcodeValue;

        public BarcodeFormat BarcodeFormat { get; set; }

        public EncodingOptions BarcodeOptions { get; set; } = new EncodingOptions();

        /// <summary>What the view draws: the encoded value.</summary>
        public BitMatrix Matrix { get; private set; }

        public string BarcodeValue
        {
            get { return barcodeValue; }
            set
            {
                barcodeValue = value;
                Matrix = new BarcodeWriterGeneric { Format = BarcodeFormat, Options = BarcodeOptions }.Encode(value);
            }
        }
    }
}
