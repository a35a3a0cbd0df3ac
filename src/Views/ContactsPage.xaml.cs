/*
 * Shows a contacts list backed by a fresh ContactsViewModel that is given the br_name and search
 * text, and opens a detail page for a tapped profile while the view model's loading flag is
 * raised.
 */
using System;
using NorlaTro.Helpers;
using NorlaTro.Models;
using NorlaTro.Services;
using NorlaTro.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactsPage : GradientContentPage
    {
        public ContactsPage(string br_name, String searchtext)
        {
            InitializeComponent();
            var viewModel = new ViewModels.ContactsViewModel();
            BindingContext = viewModel;
            viewModel.br_name = br_name;
            viewModel.searchtext = searchtext;
        }

        private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ContactsViewModel vm = BindingContext as ContactsViewModel;
            try
            {
                vm.IsLoading = true;
                 // If the tapped item is not a UserProfiles, the as-cast gives null, which is
                 // passed on to the detail page.
                 UserProfiles detail= e.Item as UserProfiles;
                 await Shell.Current.Navigation.PushAsync(new ContactsDetailPage(detail));
            }
            catch
            {
                
            }
            finally
            {
                // Runs whether the push returns or throws, clearing the flag set before
                // navigation.
                vm.IsLoading = false;
            }
        }

    }

}
