/*
 * Holds the branch list for the contacts search screen and the image URL for the image viewer.
 * SearchContactsViewModel loads branches lazily. GetData runs the base load first, then fetches
 * branches for the username that sign-in keeps in secure storage, but only on the first call or
 * when the current list is null or empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using NorlaTro.Models;
using NorlaTro.Services;
using Xamarin.Essentials;

namespace NorlaTro.ViewModels
{
    public class SearchContactsViewModel : BaseViewModel
    {
        ObservableCollection<Branch> branch;
        string searchtext;
        /// <summary>
        /// True until the first branch fetch returns; it is cleared only after GetBranch completes,
        /// so a fetch that throws is tried again on the next GetData.
        /// </summary>
        bool FirstLoad;

        public SearchContactsViewModel()
        {
            IsLoading = false;
            branch = new ObservableCollection<Branch>();
            this.FirstLoad = true;
        }

        public override async System.Threading.Tasks.Task GetData()
        {
            await base.GetData();

            // Example: a first load that returns 3 branches makes later calls skip the fetch,
            // while a result that is null or holds 0 items is fetched again on the next call.
            if (FirstLoad || Branch == null || Branch.Count == 0)
            {
                string username = await SecureStorage.GetAsync("username");
                // The whole collection is replaced through the setter so that bindings see the new
                // list.
                this.Branch = await SolriVel.GetBranch(username, "", "");
                FirstLoad = false;
            }
        }

        public ObservableCollection<Branch> Branch
        {
            get
            {
                return branch;
            }
            set
            {
                branch = value;
                OnPropertyChanged("Branch");
            }
        }

        public string SearchText
        {
            get
            {
                return searchtext;
            }
            set
            {
                searchtext = value;
                OnPropertyChanged("SearchText");
            }
        }

    }

    /// <summary>
    /// Carries a single image URL, given at construction, for an image display page.
    /// </summary>
    public class ShowImageViewModel : BaseViewModel
    {
        string imageurl;

        public ShowImageViewModel(string imageurl)
        {
            IsLoading = false;
            this.ImageUrl = imageurl;
        }

        public string ImageUrl
        {
            get
            {
                return imageurl;
            }
            set
            {
                imageurl = value;
                OnPropertyChanged("ImageUrl");
            }
        }

    }
}
