/*
 * Drives a two-step password reset. OnRequestOTP checks the employee code, ID card and mobile,
 * then asks SolriVel for an OTP; when the reply's out_err is "N" it sets IsVisible to reveal the
 * second step. OnSubmit checks the OTP and that the two passwords match, then sends them with the
 * same three identifiers through SolriVel.SignUp and closes the page on success. Each server
 * message is shown to the user whatever the outcome, and IsLoading is set around both calls.
 */
using System;
using Xamarin.Forms;
using NorlaTro.Models;
using NorlaTro.Services;

namespace NorlaTro.ViewModels
{
	public class ForgotPasswordViewModel : BaseViewModel
	{
		

		/// <summary>
		/// Stays false until OnRequestOTP gets out_err "N", and nothing in this class clears it
		/// again.
		/// </summary>
		bool isVisible;
		string password;
		string confirmpassword;
		string empcode;
		string cardid;
		string mobile;
		string otp;
		public string Password
		{
			set { password = value; OnPropertyChanged("Password"); }
			get { return password; }
		}

		public string ConfirmPassword
		{
			set { confirmpassword = value; OnPropertyChanged("ConfirmPassword"); }
			get { return confirmpassword; }
		}

		public string Empcode
		{
			set { empcode = value; OnPropertyChanged("Empcode"); }
			get { return empcode; }
		}

		public string CardId
		{
			set { cardid = value; OnPropertyChanged("CardId"); }
			get { return cardid; }
		}

		public string Mobile
		{
			set { mobile = value; OnPropertyChanged("Mobile"); }
			get { return mobile; }
		}

		public string Otp
		{
			set { otp = value; OnPropertyChanged("Otp"); }
			get { return otp; }
		}
		public bool IsVisible
		{
			get { return isVisible; }
			set { isVisible = value; OnPropertyChanged("IsVisible"); }
		}

		public ForgotPasswordViewModel()
		{
			IsLoading = false;
			IsVisible = false;
			RequestOTPCommand = new Command(OnRequestOTP);
			SubmitCommand = new Command(OnSubmit);
		}

		public System.Windows.Input.ICommand RequestOTPCommand { get; protected set; }
		public System.Windows.Input.ICommand SubmitCommand { get; protected set; }

		public async void OnRequestOTP()
		{
			try
			{
				IsLoading = true;
				// IsLoading is already true here, but the early returns still pass through
				// finally, which resets it.
				if (string.IsNullOrEmpty(Empcode))
				{
					await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Employee Code", "OK");
					return;
				}

				if (string.IsNullOrEmpty(CardId))
				{
					await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter ID Card", "OK");
					return;
				}

				if (string.IsNullOrEmpty(Mobile))
				{
					await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Mobile No", "OK");
					return;
				}

				var result = await SolriVel.RequestOTP(Mobile,Empcode,CardId);

				await Application.Current.MainPage.DisplayAlert("V Connect", result.out_msg, "OK");
				// Any other out_err leaves the second step hidden, so the user has to request an
				// OTP again.
				if (result.out_err == "N")
				{
					IsVisible = true;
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

		public async void OnSubmit()
		{
			try
			{
				IsLoading = true;
				if (string.IsNullOrEmpty(Otp))
				{
					await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter OTP", "OK");
					return;
				}

				if (string.IsNullOrEmpty(Password))
				{
					await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter Password", "OK");
					return;
				}

				if (string.IsNullOrEmpty(ConfirmPassword))
				{
					await Application.Current.MainPage.DisplayAlert("V Connect", "Please Enter ConfirmPassword", "OK");
					return;
				}

				// This runs only after both fields are non-empty. The comparison is ordinal, so a
				// difference in case or a trailing space counts as a mismatch.
				if (Password != ConfirmPassword)
				{
					await Application.Current.MainPage.DisplayAlert("V Connect", "Password is not correct", "OK");
					return;
				}

				// The username comes from Utils.GetUsername, not from the form. The mobile,
				// employee code and card entered in step one are sent again together with the new
				// password.
				var user = new UserProfiles()
				{
					username = await Helpers.Utils.GetUsername(),
					empcode = Empcode,
					idcardno = CardId,
					mobile  = Mobile,
					userpass = Password
				};

				// The OTP and the "X" mode flag are sent alongside the profile. On out_err "N" the
				// page is popped without animation.
				var result = await SolriVel.SignUp(user,Otp,"X");

				await Application.Current.MainPage.DisplayAlert("V Connect", result.out_msg, "OK");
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
	}
}
