// Stand-in for ZXing.Net.Mobile and ZXing.Net.Mobile.Forms (not served here): the phone's barcode
// scanner and QR view, on the served ZXing.Net. The scanner page scans from when it appears until
// it disappears or IsScanning is cleared; the code that the run holds up to the camera
// (PHONE_SCANNER_CODE) stays in view for three frames, and each frame decoded while scanning
// reports it. The image view encodes its value with ZXing.Net into the matrix a renderer would draw.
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

        public bool IsScanning { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
            var code = Environment.GetEnvironmentVariable("PHONE_SCANNER_CODE");
            if (!string.IsNullOrEmpty(code))
                Task.Run(() =>
                {
                    for (var frame = 0; frame < 3 && IsScanning; frame++)
                        OnScanResult?.Invoke(new Result(code, null, null, BarcodeFormat.QR_CODE));
                });
        }

        protected override void OnDisappearing()
        {
            IsScanning = false;
            base.OnDisappearing();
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
