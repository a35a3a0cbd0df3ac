/*
 * Creates a page that builds its own view model, makes it the binding context, then hands it the
 * decimal object id from the caller.
 */
using NorlaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsDetailPage : Helpers.GradientContentPage
    {
        public NewsDetailPage(decimal objectid)
        {
            InitializeComponent();

            var viewModel = new NewsDetailViewModel();
            BindingContext = viewModel;
            // The id is set only after BindingContext, so the page is already bound to the view
            // model when it receives the id.
            viewModel.ObjectID = objectid;
        }
    }
}
