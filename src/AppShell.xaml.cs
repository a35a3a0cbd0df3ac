/*
 * The app's main shell page, built from its XAML by InitializeComponent.
 */
using Xamarin.Forms;

namespace NorlaTro
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
