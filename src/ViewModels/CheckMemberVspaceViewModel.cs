/*
 * Checks a member code: the user types or scans a code, a command sends it with check type "V" or
 * "P" to SolriVel.CheckMemberVspace, and the reply's out_msg is shown in an alert. A private
 * ScanShopAndDropRcViewModel does the scanning, and any property change it raises copies its
 * QrCode into Checkcode.
 */
using System;
using System.Windows.Input;
using NorlaTro.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorlaTro.ViewModels
{
    public class CheckMemberVspaceViewModel : BaseViewModel
    {
        string checkcode;
        readonly ScanShopAndDropRcViewModel scanner = new ScanShopAndDropRcViewModel();

        public CheckMemberVspaceViewModel()
        {
            IsLoading = false;
            // Scans as the Scan Shop And Drop page does; the scanned code fills the code field.
            scanner.PropertyChanged += (sender, e) => Checkcode = scanner.QrCode;
            ScanBarcodeCommand = scanner.ScanQrCodeCommand;
            CheckByVplusCommand = new Command(() => OnCheck("V"));
            CheckByPhoneCommand = new Command(() => OnCheck("P"));
        }

        public string Checkcode
        {
            get
            {
                return checkcode;
            }
            set
            {
                checkcode = value;
                OnPropertyChanged("Checkcode");
            }
        }

        public ICommand ScanBarcodeCommand { get; protected set; }
        public ICommand CheckByVplusCommand { get; protected set; }
        public ICommand CheckByPhoneCommand { get; protected set; }

        public async void OnCheck(string checktype)
        {
            try
            {
                IsLoading = true;

                // A null or empty code stops here with an alert, and the finally block still
                // clears IsLoading.
                if (string.IsNullOrEmpty(Checkcode))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Barcode or Phone Number", "OK");
                    return;
                }

                // The user name is read from secure storage under "username", not from
                // Settings.UsernameSettings; if nothing was saved there, null is sent as the name.
                var result = await SolriVel.CheckMemberVspace(await SecureStorage.GetAsync("username"), Checkcode, checktype);

                await Application.Current.MainPage.DisplayAlert("V Connect", result.out_msg, "OK");
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
