/*
 * Shows one announcement. Set ObjectID first; GetData then fetches that announcement for the
 * stored username and replaces Item, which raises its change notification.
 */
using System;
using Xamarin.Essentials;
using NorlaTro.Models;
using NorlaTro.Services;

namespace NorlaTro.ViewModels
{
	public class NewsDetailViewModel : BaseViewModel
	{
		/// <summary>
		/// Stays 0 until a caller sets ObjectID.
		/// </summary>
		decimal objectid;
		Announce item;

		public NewsDetailViewModel()
		{
			IsLoading = false;
			item = new Announce();
		}

		public override async System.Threading.Tasks.Task GetData()
		{
			Item = await SolriVel.GetAnnounce(await SecureStorage.GetAsync("username")
				, ObjectID);
		}

		public decimal ObjectID
		{
			get { return objectid; }
			set { objectid = value; OnPropertyChanged("ObjectID"); }
		}

		public Announce Item
		{
			get { return item; }
			set { item = value; OnPropertyChanged("Item"); }
		}
	}
}
