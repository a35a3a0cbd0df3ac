using Plugin.Media;
using Plugin.Media.Abstractions;
using NorlaTro.Helpers;
using NorlaTro.Interfaces;
using NorlaTro.Models;
using NorlaTro.Resources;
using NorlaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : GradientContentPage
    {
    }
}
