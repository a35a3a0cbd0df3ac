// The start of the app on the stand-in phone: the host's part and no more. It starts the app's
// own App and writes the page that it shows.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PhoneHost
{
    static class Program
    {
        static async Task Main(string[] args)
        {
            Phone.Start(args.Length > 0 ? args[0] : null);
            // The page loads its data once it has appeared (GradientContentPage waits 800 ms).
            await Task.Delay(1500);
            Phone.Show(Shell.Current.CurrentPage);
        }
    }
}
