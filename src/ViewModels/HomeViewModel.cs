/*
 * Backs the home screen. GetData loads the stored user's profile and then an HR summary keyed by
 * that profile's empcode. Each navigation command first refreshes Item through
 * Utils.LoadUserProfiles and then pushes its page (QR payment, payment history or profile), so
 * those pages receive a loaded profile. SaveImage uploads a picked photo, and OnSignOut clears the
 * saved credentials and restarts the shell.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorlaTro.Models;
using NorlaTro.Services;
using Xamarin.Forms;
using Plugin.Media.Abstractions;
using NorlaTro.Helpers;
using NorlaTro.Views;
using Xamarin.Essentials;

namespace NorlaTro.ViewModels
{
	public class HomeViewModel : BaseViewModel
	{
		UserProfiles item;
		HRSummary hrsummary;
		public override async System.Threading.Tasks.Task GetData()
		{
			var username = await SecureStorage.GetAsync("username");
			Item = await SolriVel.GetUserProfiles(username);
			// This has to follow the profile load because it reads empcode from the Item just
			// fetched. If GetUserProfiles returns null, this dereference throws.
			HRSummary = await SolriVel.GetHrSummary(username, item.empcode);
		}

		public UserProfiles Item
		{
			get { return item; }
			set { item = value; OnPropertyChanged("Item"); }
		}

		public HRSummary HRSummary
		{
			get { return hrsummary; }
			set { hrsummary = value; OnPropertyChanged("HRSummary"); }
		}

		public System.Windows.Input.ICommand UpdateProfileCommand { get; protected set; }
		public System.Windows.Input.ICommand QrPaymentCommand { get; protected set; }
		public System.Windows.Input.ICommand SignOutCommand { get; protected set; }
		public System.Windows.Input.ICommand PaymentHistoryCommand { get; protected set; }
		public HomeViewModel()
		{
			IsLoading = false;
			item = new UserProfiles();
			hrsummary = new HRSummary();
			UpdateProfileCommand = new Command(OnUpdateProfile);
			QrPaymentCommand = new Command(OnQrPayment);
			SignOutCommand = new Command(OnSignOut);
			PaymentHistoryCommand = new Command(OnPaymentHistory);
		}

		/// <summary>
		/// Pushes CreateQrcodePage with the profile, the QR result and a fixed page title, but only
		/// when the reloaded profile has an employee code. Otherwise it shows an alert.
		/// </summary>
		public async void OnQrPayment()
		{
			try
			{
				IsLoading = true;
				Item = await Utils.LoadUserProfiles(Item);
				if (!string.IsNullOrEmpty(Item.empcode))
				{
					var result = await SolriVel.GetQrcode(await SecureStorage.GetAsync("username"), "");
					await Shell.Current.Navigation.PushAsync(new CreateQrcodePage(Item, result, "จ่ายเงิน"));
				}
				else
				{
					await Application.Current.MainPage.DisplayAlert("V Connect", "QR Code not found!!", "OK");
				}
			}
			finally
			{
				IsLoading = false;
			}
		}

		public async void OnPaymentHistory()
		{
			try
			{
				IsLoading = true;
				Item = await Utils.LoadUserProfiles(Item);
				await Shell.Current.Navigation.PushAsync(new PaymentHistoryPage(Item));
			}
			finally
			{
				IsLoading = false;
			}
		}

		public async void OnUpdateProfile()
		{
			try
			{
				IsLoading = true;
				Item = await Utils.LoadUserProfiles(Item);
				await Shell.Current.Navigation.PushAsync(new ProfilePage(Item));
			}
			finally
			{
				IsLoading = false;
			}
		}

		public async void SaveImage(MediaFile file)
		{
			try
			{
				IsLoading = true;
				byte[] image;
				// The picked file is copied fully into memory so the upload receives a byte array.
				// Both streams are disposed before the network call.
				using (Stream stream = file.GetStream())
				using (MemoryStream ms = new MemoryStream())
				{
					stream.CopyTo(ms);
					image = ms.ToArray();
				}

				Item = await Utils.LoadUserProfiles(Item);

				var result = await SolriVel.UpdateImage(Item, image);
				if (result.out_err == "N")
				{
					// Item is not reassigned here, so the change notification is raised by hand to
					// make bindings read Item again.
					OnPropertyChanged("Item");
				}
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

		public async void OnSignOut()
		{
			try
			{
				IsLoading = true;
				// Clears both saved settings and the stored username before the root page is
				// swapped. Replacing MainPage with a new AppShell drops the existing navigation
				// stack.
				Helpers.Settings.UsernameSettings = string.Empty;
				Helpers.Settings.PasswordSettings = string.Empty;
				await SecureStorage.SetAsync("username", string.Empty);
				Application.Current.MainPage = new AppShell();
			}
			finally
			{
				IsLoading = false;
			}
		}
	}
}
