/*
 * Entry subclass that adds no members, giving only a separate type.
 */
using Xamarin.Forms;

namespace NorlaTro.Helpers
{
    public class GradientEntry : Entry
    {
        public GradientEntry()
        {
        }
    }
}
