using System;
using System.Collections.Generic;
using System.Windows.Input;
using NorlaTro.Models;
using NorlaTro.Services;
using NorlaTro.Views;
using Xamarin.Forms;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace NorlaTro.ViewModels
{
	/// <summary>
	/// Scans a QR code or a one-dimensional barcode and exposes the decoded text as QrCode.
	/// </summary>
	public class ScanShopAndDropRcViewModel : BaseViewModel
	{
		string qrCode;

		public string QrCode
		{
			set { qrCode = value; OnPropertyChanged("QrCode"); }
			get { return qrCode; }
		}

		public ICommand ScanQrCodeCommand { get; protected set; }

		public ScanShopAndDropRcViewModel()
		{
			IsLoading = false;
			ScanQrCodeCommand = new Command(OnScanQrCode);
		}

		public async void OnScanQrCode()
		{
			try
			{
				var scanPage = new ZXingScannerPage(new MobileBarcodeScanningOptions
				{
					PossibleFormats = new System.Collections.Generic.List<ZXing.BarcodeFormat>
			{
				ZXing.BarcodeFormat.QR_CODE,
				ZXing.BarcodeFormat.CODE_39,
				ZXing.BarcodeFormat.EAN_8,
				ZXing.BarcodeFormat.EAN_13,
				ZXing.BarcodeFormat.CODE_128
			},
					UseNativeScanning = true
				})
				{ Title = "Scan Qr Code" };

				// The result event may fire off the UI thread, so the value is set and the scanner
				// closed on the main thread; scanning stops at the first result, so it closes once.
				scanPage.OnScanResult += (result) =>
				{
					scanPage.IsScanning = false;
					Device.BeginInvokeOnMainThread(() =>
					{
						QrCode = result.Text;
						Application.Current.MainPage.Navigation.PopAsync();
					});
				};


				await Application.Current.MainPage.Navigation.PushAsync(scanPage);
			}
			catch (Exception ex)
			{
				await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
			}
		}
	}
}
