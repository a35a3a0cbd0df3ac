/*
 * Builds a page with a new view model as its binding context, so XAML bindings read from that
 * model, and passes the caller's title into it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorlaTro.ViewModels;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HolidayOfYearPage : Helpers.GradientContentPage
    {
        public HolidayOfYearPage(string title)
        {
            InitializeComponent();
            var viewModel = new HolidayOfYearViewModel();
            BindingContext = viewModel;
            viewModel.Title = title;
        }
    }
}
