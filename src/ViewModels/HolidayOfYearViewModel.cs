/*
 * Loads the holiday list for the stored username into Items. GetData searches only when FirstLoad
 * is set or Items is null or empty. RefreshCommand sets IsRefreshing during the reload and shows
 * any exception as an alert.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using System;
using System.Collections.ObjectModel;
using NorlaTro.Models;
using NorlaTro.Services;

namespace NorlaTro.ViewModels
{
	public class HolidayOfYearViewModel : BaseViewModel
	{
		string title;
		bool isRefreshing;
		bool FirstLoad;
		ObservableCollection<HolidayOfYear> items;

		public HolidayOfYearViewModel()
		{
			IsLoading = false;
			items = new ObservableCollection<HolidayOfYear>();
			isRefreshing = false;
			FirstLoad = true;
		}

		public string Title
		{
			get { return title; }
			set { title = value; OnPropertyChanged("Title"); }
		}

		public bool IsRefreshing
		{
			get { return isRefreshing; }
			set { isRefreshing = value; OnPropertyChanged("IsRefreshing"); }
		}

		/// <summary>
		/// Each read of this property builds a new Command. Refresh errors are shown in an alert
		/// instead of being thrown.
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

		public ObservableCollection<HolidayOfYear> Items
		{
			get { return items; }
			set { items = value; OnPropertyChanged("Items"); }
		}

		public override async System.Threading.Tasks.Task GetData()
		{
			if (FirstLoad || Items == null || Items.Count == 0)
			{
				Items = await SolriVel.SearchHolidayOfYear(await SecureStorage.GetAsync("username"), "");

			}
		}

	}
}
