/*
 * Editor subclass that adds no members, giving only a separate type.
 */
using Xamarin.Forms;
namespace NorlaTro.Helpers
{
    public class GradientEditor : Editor
    {
        public GradientEditor()
        {

        }
    }
}
