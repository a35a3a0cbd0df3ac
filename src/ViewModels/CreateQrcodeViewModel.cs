/*
 * Holds the current user's profile for the QR-code page. It reloads the profile through
 * Utils.LoadUserProfiles on the first GetData call, or while User is null or has objid 0, and
 * later calls keep the loaded profile.
 */
using System;
using NorlaTro.Models;
using NorlaTro.Services;
using NorlaTro.Helpers;

namespace NorlaTro.ViewModels
{
	public class CreateQrcodeViewModel : BaseViewModel
	{
		
		bool FirstLoad;
		UserProfiles user;

		public CreateQrcodeViewModel()
		{
			IsLoading = false;
			user = new UserProfiles();
			FirstLoad = true;
		}

		public override async System.Threading.Tasks.Task GetData()
		{
			if (FirstLoad || User == null || User.objid == 0)
			{
				User = await Utils.LoadUserProfiles(User);
				FirstLoad = false;
			}
		}

		public UserProfiles User
		{
			get { return user; }
			set { user = value; OnPropertyChanged("User"); }
		}
	}
}
