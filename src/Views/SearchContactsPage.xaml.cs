/*
 * Lets the user pick a branch and/or enter search text, then opens a ContactsPage with both
 * values. The constructor sets a fresh SearchContactsViewModel as the binding context, and the
 * click handler reads it back to get SearchText and toggle IsLoading around the search.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchContactsPage : Helpers.GradientContentPage
    {
        public SearchContactsPage()
        {
            InitializeComponent();
            ViewModels.SearchContactsViewModel vm = new ViewModels.SearchContactsViewModel();
            BindingContext = vm;
        }
        /// <summary>
        /// Opens a SignUpPage; any exception from navigation is shown as an alert instead.
        /// </summary>
        public async void OnTappedSearch()
        {
            try
            {
                await Shell.Current.Navigation.PushAsync(new SignUpPage()).ConfigureAwait(true);
            }
            catch (System.Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK").ConfigureAwait(true);
            }
        }
        private async void BtnSearch_OnClicked(object sender, System.EventArgs e)
        {
            NorlaTro.ViewModels.SearchContactsViewModel vm = this.BindingContext as NorlaTro.ViewModels.SearchContactsViewModel;
            try
            {
                vm.IsLoading = true;
                // The branch code is the trimmed text of the selected picker item, or an empty
                // string when nothing is selected (SelectedIndex is -1).
                string branchCode = this.pickerbranch.SelectedIndex >= 0 ? pickerbranch.Items[this.pickerbranch.SelectedIndex].Trim() : "";
                // Search proceeds if either value is given; only when both are empty does it alert
                // and stop.
                if (string.IsNullOrEmpty(branchCode) && string.IsNullOrEmpty(vm.SearchText))
                {
                    await Application.Current.MainPage.DisplayAlert("V Connect", "กรุณากำหนดที่ต้องการค้นหาก่อน", "OK").ConfigureAwait(true);
                    return;
                }
                await Shell.Current.Navigation.PushAsync(new ContactsPage(branchCode, vm.SearchText)).ConfigureAwait(true);
            }
            catch (System.Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK").ConfigureAwait(true);
                return;
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the loading state never
                // stays on.
                vm.IsLoading = false;

            }
        }
    }
}
