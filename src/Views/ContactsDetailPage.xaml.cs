/*
 * Shows one contact's details bound to the given UserProfiles; tapping the profile picture opens a
 * full image page with that contact's imageurl and fullname.
 */
using NorlaTro.Helpers;
using NorlaTro.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactsDetailPage : GradientContentPage
    {
        public ContactsDetailPage(UserProfiles user)
        {
            InitializeComponent();
            BindingContext = user;
        }

        async void ImgProfile_Tapped(object sender, System.EventArgs e)
        {
            var user = BindingContext as UserProfiles;
            await Shell.Current.Navigation.PushAsync(new ShowImagePage(user.imageurl, user.fullname));
        }
    }
}
