/*
 * Fetches the menu for the stored username into Items on every GetData call. There is no
 * first-load check, so each call replaces the collection and raises the Items notification.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using NorlaTro.Models;
using NorlaTro.Services;

namespace NorlaTro.ViewModels
{
	public class MoreViewModel : BaseViewModel
	{
		ObservableCollection<NorlaTro.Models.Menu> items;

		public MoreViewModel()
		{

			IsLoading = false;
			items = new ObservableCollection<NorlaTro.Models.Menu>();
		}

		public override async System.Threading.Tasks.Task GetData()
		{
			Items = await SolriVel.GetMenu(await SecureStorage.GetAsync("username"));
		}

		public ObservableCollection<NorlaTro.Models.Menu> Items
		{
			get { return items; }
			set { items = value;  OnPropertyChanged("Items"); }
		}
	}
}
