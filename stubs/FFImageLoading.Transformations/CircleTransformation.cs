// Stand-in for FFImageLoading.Transformations (not served here): the circle crop that the app's
// XAML names. No image is drawn off a phone, so it only marks the image as round.
namespace FFImageLoading.Transformations
{
    public class CircleTransformation : Work.ITransformation
    {
    }
}
