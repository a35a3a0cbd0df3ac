/*
 * Loads a user-profile search into a bindable collection and supports pull-to-refresh. GetData
 * queries SolriVel with the stored username plus br_name and searchtext. It runs only on the first
 * call, after a refresh, or while the list is null or empty. RefreshCommand forces a reload by
 * setting FirstLoad again before calling it.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using NorlaTro.Models;
using NorlaTro.Services;


namespace NorlaTro.ViewModels
{
	public class ContactsViewModel : BaseViewModel
	{
		
		bool isRefreshing;
		/// <summary>
		/// True until a load succeeds. GetData clears it and RefreshCommand sets it again.
		/// </summary>
		bool FirstLoad;
		ObservableCollection<NorlaTro.Models.UserProfiles> items;

		/// <summary>
		/// These are the filter values that GetData sends, so set them before loading or
		/// refreshing.
		/// </summary>
		public string br_name { get; set; }
		public string searchtext { get; set; }
		public ContactsViewModel()
		{

			IsLoading = false;

			items = new ObservableCollection<NorlaTro.Models.UserProfiles>();
			isRefreshing = false;
			FirstLoad = true;

		}
		public bool IsRefreshing
		{
			get { return isRefreshing; }
			set { isRefreshing = value; OnPropertyChanged("IsRefreshing"); }
		}

		public System.Windows.Input.ICommand RefreshCommand
		{
			get
			{
				return new Command(async () =>
				{
					try
					{
						IsRefreshing = true;
						FirstLoad = true;
						await GetData();
					}
					catch (Exception ex)
					{
						await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
					}
					finally
					{
						IsRefreshing = false;
					}
				});
			}
		}

		public ObservableCollection<NorlaTro.Models.UserProfiles> Items
		{
			get { return items; }
			set { items = value; OnPropertyChanged("Items"); }
		}

		public override async System.Threading.Tasks.Task GetData()
		{
			if (FirstLoad || Items == null || Items.Count == 0)
			{
				Items = await SolriVel.SearchUserProfiles(await SecureStorage.GetAsync("username"), br_name, searchtext);
				FirstLoad = false;
			}
		}
	}
}
