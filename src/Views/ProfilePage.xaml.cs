/*
 * Sets up the profile page for the user passed in, binds it to a ProfileViewModel built from that
 * user, and chains the entries' Completed events so pressing return moves focus to the next field.
 * The chains jump from Entidcard and Entnickname to pickers, and start again at Entfirstname_th,
 * Entfirstname_en and Entpresent_address; no picker handler is wired here.
 */
using NorlaTro.Helpers;
using NorlaTro.Models;
using NorlaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : GradientContentPage
    {
        public ProfilePage(UserProfiles user)
        {
            // Must run first, because it loads the XAML and assigns the named controls used below.
            InitializeComponent();
            // Each page instance gets its own view model, built from the given user.
            ProfileViewModel viewModel = new ProfileViewModel(user);
           
            // All field bindings and the buttons' SaveCommand and TermAndConditionCommand resolve
            // against this view model.
            BindingContext = viewModel;
            #region binding focus

            // Completed fires when the user presses return, so each handler hands focus to the
            // next field.
            Entusername.Completed += (sender, e) =>
            {
                Entidcard.Focus();
            };

            Entidcard.Completed += (sender, e) =>
            {
                pickertitle_th.Focus();
            };

            Entfirstname_th.Completed += (sender, e) =>
            {
                Entlastname_th.Focus();
            };

            Entlastname_th.Completed += (sender, e) =>
            {
                Entnickname.Focus();
            };

            Entnickname.Completed += (sender, e) =>
            {
                pickertitle_en.Focus();
            };

            Entfirstname_en.Completed += (sender, e) =>
            {
                Entlastname_en.Focus();
            };

            Entlastname_en.Completed += (sender, e) =>
            {
                Entemail.Focus();
            };

            // Remark is not chained onward, so this chain ends at Entremark.
            Entemail.Completed += (sender, e) =>
            {
                Entremark.Focus();
            };

            Entpresent_address.Completed += (sender, e) =>
            {
                Entmoo.Focus();
            };

            Entmoo.Completed += (sender, e) =>
            {
                Entsoi.Focus();
            };

            Entsoi.Completed += (sender, e) =>
            {
                Entroad.Focus();
            };

            Entroad.Completed += (sender, e) =>
            {
                Entsub_district.Focus();
            };

            Entsub_district.Completed += (sender, e) =>
            {
                Entdistricts.Focus();
            };

            Entdistricts.Completed += (sender, e) =>
            {
                Entprovince.Focus();
            };

            // Entpost_code has no Completed handler, so the address chain ends there.
            Entprovince.Completed += (sender, e) =>
            {
                Entpost_code.Focus();
            };
            #endregion
        }
    }
}
