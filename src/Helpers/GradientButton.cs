using Xamarin.Forms;

namespace NorlaTro.Helpers
{
    /// <summary>
    /// Button subclass carrying two gradient colours; nothing here reads them.
    /// </summary>
    public class GradientButton : Button
    {
        public Color GradientStartColor { get; set; }
        public Color GradientEndColor { get; set; }

        public GradientButton()
        {
        }
    }
}
