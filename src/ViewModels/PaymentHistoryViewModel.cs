/*
 * Lists the employee statement for the user held in User, with pull-to-refresh. GetData calls
 * SolriVel.EmpStatement with the username from Utils and User's empcode. It runs only on the first
 * call, after a refresh, or while Items is null or empty.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using NorlaTro.Models;
using NorlaTro.Services;
using NorlaTro.Helpers;
using Xamarin.Essentials;

namespace NorlaTro.ViewModels
{
	public class PaymentHistoryViewModel : BaseViewModel
	{
		bool isRefreshing;
		bool FirstLoad;
		UserProfiles user;
		ObservableCollection<NorlaTro.Models.VEmpStatement> items;

		public PaymentHistoryViewModel()
		{

			IsLoading = false;
			user = new UserProfiles();
			items = new ObservableCollection<NorlaTro.Models.VEmpStatement>();
			isRefreshing = false;
			FirstLoad = true;

		}

		public override async System.Threading.Tasks.Task GetData()
		{
			if (FirstLoad || Items == null || Items.Count == 0)
			{
				// This reads the field user, so User must be set with an empcode before the first
				// load. Otherwise the empty profile created in the constructor is used.
				Items = await SolriVel.EmpStatement(await Utils.GetUsername(), user.empcode);
				FirstLoad = false;
			}
		}

		public UserProfiles User
		{
			get { return user; }
			set { user = value; OnPropertyChanged("User"); }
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

		public ObservableCollection<NorlaTro.Models.VEmpStatement> Items
		{
			get { return items; }
			set { items = value; OnPropertyChanged("Items"); }
		}
	}
}
