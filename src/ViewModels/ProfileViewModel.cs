/*
 * Edits a profile passed in by the caller. GetData runs the base load and then refreshes Item
 * through Utils.LoadUserProfiles. OnSave sends Item with mode "U"; on out_err "N" it stores any
 * changed username and then pops the page. OnTermAndCondition opens TermAndConditionPage with this
 * view model.
 */
using System;
using System.Windows.Input;
using NorlaTro.Models;
using NorlaTro.Services;
using NorlaTro.Views;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace NorlaTro.ViewModels
{
	public class ProfileViewModel : BaseViewModel
	{
		UserProfiles item;

		public UserProfiles Item
		{
			get { return item; }
			set { item = value; OnPropertyChanged("Item"); }
		}

		public override async System.Threading.Tasks.Task GetData()
		{
			await base.GetData();
			// Runs after the base load and replaces the profile that was given to the constructor.
			Item = await Helpers.Utils.LoadUserProfiles(Item);
		}

		public ICommand SaveCommand { get; protected set; }

		public ICommand TermAndConditionCommand { get; protected set; }

		public ProfileViewModel(UserProfiles user)
		{
			IsLoading = false;
			item = user;
			SaveCommand = new Command(OnSave);
			TermAndConditionCommand = new Command(OnTermAndCondition);
		}

		public async void OnSave()
		{
			try
			{
				IsLoading = true;
				var username = await SecureStorage.GetAsync("username");
				var result = await SolriVel.UpdateProfile(Item, username, "U");
				await Application.Current.MainPage.DisplayAlert("V Connect", result.out_msg, "OK");
				if (result.out_err == "N")
				{
					// Other view models read the username from secure storage. A changed username
					// is written back here so that later requests use the new value instead of the
					// old one.
					if (username != item.username)
					{
						await SecureStorage.SetAsync("username", item.username);
					}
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

		public async void OnTermAndCondition()
		{
			try
			{
				IsLoading = true;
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
	}
}
