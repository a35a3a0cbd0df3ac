// Stand-in for Plugin.Media (Xam.Plugin.Media, not served here): the phone's camera. It "takes"
// the picture file that the run names in PHONE_CAMERA_PICTURE, stored under the options'
// Directory and Name; with no picture named there is no camera.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static Camera Current { get; } = new Camera();
    }

    public class Camera
    {
        static string Picture => Environment.GetEnvironmentVariable("PHONE_CAMERA_PICTURE");

        public bool IsCameraAvailable => File.Exists(Picture);

        public bool IsTakePhotoSupported => IsCameraAvailable;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (!IsCameraAvailable)
                throw new NotSupportedException("No camera available.");
            var folder = Path.Combine(Path.GetTempPath(), "phone-pictures", options.Directory ?? string.Empty);
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, options.Name ?? $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}.jpg");
            // PhotoSize, CustomPhotoSize and CompressionQuality are ignored and the picture is
            // copied unchanged, while the real plugin resizes and compresses it; no user can
            // cancel, which there gives null.
            File.Copy(Picture, path, true);
            return Task.FromResult(new MediaFile(path));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom,
        MaxWidthHeight
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CustomPhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }
}
