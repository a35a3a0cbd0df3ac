using Xamarin.Forms;

namespace NorlaTro.Helpers
{
    /// <summary>
    /// Button subclass with no behaviour of its own, only a distinct type.
    /// </summary>
    public class GradientButton : Button
    {
        public GradientButton()
        {
        }
    }
}
