// Stand-in for FFImageLoading.Forms (Xamarin.FFImageLoading.Forms, not served here): an image
// with the properties that the app's XAML sets. Nothing is downloaded or cached off a phone.
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public Cache.CacheType CacheType { get; set; }
        public List<Work.ITransformation> Transformations { get; set; } = new List<Work.ITransformation>();
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
