/*
 * Builds the page from compiled XAML and binds it to its own new TasksViewModel.
 */
using NorlaTro.Helpers;
using NorlaTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TasksPage : GradientContentPage
    {
        public TasksPage()
        {
            InitializeComponent();
            var viewModel = new TasksViewModel();
            // Elements created from the XAML inherit this context for their bindings.
            BindingContext = viewModel;
        }
    }
}
