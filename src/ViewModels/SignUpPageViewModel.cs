/*
 * Backs the sign-up form with bindable fields for account, employee and contact details, a
 * one-time password and a flag for accepting the terms. RequestOTPCommand asks SolriVel for an OTP
 * for the mobile number. SignUpCommand checks the fields in a fixed order and then sends a
 * UserProfiles record together with the OTP. The terms page is pushed with this view model, and
 * when it holds a SignUpPageViewModel its accept and decline commands set IsAccept, which becomes
 * the profile's status. A sign-up that the service accepts closes the form.
 */
using System;
using System.Runtime.CompilerServices;
using NorlaTro.Services;
using NorlaTro.Models;
using System.Windows.Input;
using Xamarin.Forms;
using NorlaTro.Views;

namespace NorlaTro.ViewModels
{
    public class SignUpPageViewModel : BaseViewModel
    {
        string username;
        string password;
        string confirmpassword;
        string empcode;
        string cardid;
        string mobile;
        string otp;
        /// <summary>
        /// Starts false in the constructor and is changed from the terms page; it is sent as a "Y"
        /// or "N" status in the sign-up request.
        /// </summary>
        bool isaccept;

        public SignUpPageViewModel()
        {
            IsLoading = false;
            IsAccept = false;
            RequestOTPCommand = new Command(OnRequestOTP);
            SignUpCommand = new Command(OnSignUp);
            TappedTapTermAndConditionCommand = new Command(OnTappedTapTermAndCondition);
        }

        public string Username 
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

        public string Password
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

        public string ConfirmPassword
        {
            get
            {
                return confirmpassword;
            }
            set
            {
                confirmpassword = value;
                OnPropertyChanged("ConfirmPassword");
            }
        }

        public string Empcode
        {
            get
            {
                return empcode;
            }
            set
            {
                empcode = value;
                OnPropertyChanged("Empcode");
            }
        }

        public string CardId
        {
            get
            {
                return cardid;
            }
            set
            {
                cardid = value;
                OnPropertyChanged("CardId");
            }
        }

        public string Mobile
        {
            get
            {
                return mobile;
            }
            set
            {
                mobile = value;
                OnPropertyChanged("Mobile");
            }
        }


        public string Otp
        {
            get
            {
                return otp;
            }
            set
            {
                otp = value;
                OnPropertyChanged("Otp");
            }
        }

        public bool IsAccept
        {
            get
            {
                return isaccept;
            }
            set
            {
                isaccept = value;
                OnPropertyChanged("IsAccept");
            }
        }

        public ICommand RequestOTPCommand { get; protected set; }

        public async void OnRequestOTP()
        {
            try
            {
                // Only the mobile number is checked before the request, and the early return still
                // clears the loading flag in finally.
                IsLoading = true;

                if (string.IsNullOrEmpty(Mobile))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Mobile No", "OK");
                    return;
                }

                var result = await SolriVel.RequestOTP(Mobile);

                // Shows out_msg without checking out_err, so success and failure messages reach
                // the user the same way.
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


        public ICommand SignUpCommand { get; protected set; }

        public async void OnSignUp()
        {
            try
            {
                // The checks run in order and stop at the first failure, each with its own alert,
                // and finally clears the loading flag on every return.
                IsLoading = true;

                if (string.IsNullOrEmpty(this.Username))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Username", "OK");
                    return;
                }

                if (string.IsNullOrEmpty(this.Password))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Password", "OK");
                    return;
                }


                if (string.IsNullOrEmpty(this.ConfirmPassword))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter ConfirmPassword", "OK");
                    return;
                }

                // This is a plain string comparison and therefore case-sensitive, so "Secret1"
                // against "secret1" stops here.
                if (this.Password != this.ConfirmPassword)
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Password is not correct", "OK");
                    return;
                }

                if (string.IsNullOrEmpty(this.Empcode))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Employee Code", "OK");
                    return;
                }

                if (string.IsNullOrEmpty(this.CardId))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter ID Card", "OK");
                    return;
                }

                if (string.IsNullOrEmpty(this.Otp))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter OTP", "OK");
                    return;
                }

                // The mobile number and the accept flag are sent as they stand, and the OTP and
                // "I" are passed beside the profile.
                var result = await SolriVel.SignUp(new UserProfiles()
                                                              {
                                                                    username = this.Username,
                                                                    userpass = this.Password,
                                                                    empcode = this.Empcode,
                                                                    mobile = this.Mobile,
                                                                    idcardno = this.CardId,
                                                                    pstatus = this.IsAccept? "Y" : "N"

                                                              }, this.Otp, "I");

                await Application.Current.MainPage.DisplayAlert("V Connect", result.out_msg, "OK");

                // Only an "N" error flag closes the form, without animation; any other value keeps
                // the entered values on screen so the user can correct them.
                if (result.out_err == "N")
                {
                    await Application.Current.MainPage.Navigation.PopAsync(false);
                }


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

        public ICommand TappedTapTermAndConditionCommand { get; protected set; }

        public async void OnTappedTapTermAndCondition()
        {
            try
            {
                // The terms page receives this view model so that its accept or decline can set
                // IsAccept here.
                await Shell.Current.Navigation.PushAsync(new TermAndConditionPage(this));
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
            }
        }

    }
}
