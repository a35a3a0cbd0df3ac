using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorlaTro.Helpers;
using NorlaTro.ViewModels;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : GradientContentPage
    {

    }
}
