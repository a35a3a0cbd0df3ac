/*
 * StackLayout subclass holding two colour properties that it never uses itself.
 */
using Xamarin.Forms;

namespace NorlaTro.Helpers
{
    public class GradientStackLayout : StackLayout
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
    }
}
