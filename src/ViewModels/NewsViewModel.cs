/*
 * Loads announcements for the stored username into Items, searching with an empty second argument.
 * GetData fetches only on the first call, after RefreshCommand resets FirstLoad, or while Items is
 * null or empty. RefreshCommand sets IsRefreshing during the reload and reports any exception in
 * an alert.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using NorlaTro.Models;
using NorlaTro.Services;


namespace NorlaTro.ViewModels
{
	public class NewsViewModel : BaseViewModel
	{
		
		bool isRefreshing;
		bool FirstLoad;
		ObservableCollection<NorlaTro.Models.Announce> items;

		public NewsViewModel()
		{

			IsLoading = false;

			items = new ObservableCollection<NorlaTro.Models.Announce>();
			isRefreshing = false;
			FirstLoad = true;

		}
		public bool IsRefreshing
		{
			get { return isRefreshing; }
			set { isRefreshing = value; OnPropertyChanged("IsRefreshing"); }
		}

		/// <summary>
		/// A new Command is created on every read of this property.
		/// </summary>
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

		public ObservableCollection<NorlaTro.Models.Announce> Items
		{
			get { return items; }
			set { items = value; OnPropertyChanged("Items"); }
		}

		public override async System.Threading.Tasks.Task GetData()
		{
			if (FirstLoad || Items == null || Items.Count == 0)
			{
				Items = await SolriVel.SearchAnnounce(await SecureStorage.GetAsync("username"), "");
				// This is set only after the search returns, so if the search throws, the next
				// call is free to retry.
				FirstLoad = false;
			}
		}
	}
}
