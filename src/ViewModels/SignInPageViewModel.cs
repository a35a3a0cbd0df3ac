/*
 * Drives the sign-in screen: it prefills the credentials from saved settings, checks them, calls
 * SolriVel.SignIn and then routes the user. After a successful sign-in the username goes into
 * secure storage, where the search and terms view models read it back. The user then lands either
 * on the second section of the main shell route or, when the service returns code 999, on the
 * terms page first. Sign-up and forgot-password taps push their own pages.
 */
using System;
using System.Runtime.CompilerServices;
using NorlaTro.Services;
using NorlaTro.Models;
using System.Windows.Input;
using Xamarin.Forms;
using NorlaTro.Views;
using Xamarin.Essentials;


namespace NorlaTro.ViewModels
{
    public class SignInPageViewModel : BaseViewModel
    {
        String username;
        String password;
        String version;

        public SignInPageViewModel()
        {
            IsLoading = false;
            // This value is sent with every sign-in call as the version argument.
            this.Version = "Version : 0.1.2 (27/12/2019 17:40)";
            // Prefills the fields with the credentials saved by the last successful sign-in that
            // stored them.
            this.Username = Helpers.Settings.UsernameSettings;
            this.Password = Helpers.Settings.PasswordSettings;

            SignInCommand = new Command(OnSignIn);
            TappedSignUpCommand = new Command(OnTappedSignUp);
            TappedTapForgotPasswordCommand = new Command(OnTappedTapForgotPassword);
            
        }

        public String Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
                OnPropertyChanged("Username");
            }
        }

        public String Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
        }

        public String Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
                OnPropertyChanged("Version");
            }
        }

        public ICommand SignInCommand { get; protected set; }

        public async void OnSignIn()
        {
            try
            {
                // Every return below still passes through finally, which clears the loading flag.
                IsLoading = true;

                if (string.IsNullOrEmpty(Username))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Username", "OK");
                    return;
                }

                if (string.IsNullOrEmpty(Password))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Password", "OK");
                    return;
                }

                var result = await SolriVel.SignIn(this.Username, this.Password, this.Version);

                // A "Y" error flag from the service stops here with its message, so no credentials
                // are saved and no navigation happens.
                if (result.out_err == "Y")
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", result.out_msg, "OK");
                    return;
                }

                // ToUpper makes the comparison case-insensitive, so "apple" or "Apple" also skip
                // saving the credentials.
                if (username.ToUpper() != "APPLE")
                {
                    Helpers.Settings.UsernameSettings = this.Username;
                    Helpers.Settings.PasswordSettings = this.Password;
                }

                await SecureStorage.SetAsync("username", Username);

                // Example: user "john" with out_code 999 goes on to the terms page below, while
                // "john" with any other code, or "apple" with any code, goes straight to the main
                // route.
                if (Username.ToUpper() == "APPLE" || result.out_code != 999)
                {
                    await Shell.Current.GoToAsync("//main");
                    // Selects the second section of the current shell item after the route change,
                    // which needs at least two sections there.
                    Shell.Current.CurrentItem.CurrentItem = Shell.Current.CurrentItem.Items[1];
                    return;
                }
 
                // The terms page is given this sign-in view model rather than a
                // SignUpPageViewModel.
                await Shell.Current.Navigation.PushAsync(new TermAndConditionPage(this));
               
                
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

        public ICommand TappedSignUpCommand { get; protected set; }

        public async void OnTappedSignUp()
        {
            try
            {
                await Shell.Current.Navigation.PushAsync(new SignUpPage());
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
            }
        }

        public ICommand TappedTapForgotPasswordCommand { get; protected set; }

        public async void OnTappedTapForgotPassword()
        {
            try
            {
                await Shell.Current.Navigation.PushAsync(new ForgotPasswordPage());
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
            }
        }




    }
}
