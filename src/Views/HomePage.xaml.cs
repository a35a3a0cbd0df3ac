/*
 * Home screen page bound to a HomeViewModel; tapping the profile image opens a camera helper on
 * that image and hands any resulting file to the view model to save.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorlaTro.Helpers;
using NorlaTro.ViewModels;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : GradientContentPage
    {
        public HomePage()
        {
            InitializeComponent();
            BindingContext = new HomeViewModel();
        }

        async void ImgProfile_Tapped(object sender, System.EventArgs e)
        {
            var camera = new CameraHelper(ImgProfile);
            await camera.Open();
            // Saving is skipped when the helper leaves File null after Open.
            if (camera.File != null)
            {
                (BindingContext as HomeViewModel).SaveImage(camera.File);
            }
        }
    }
}
