/*
 * Takes one photo with the device camera through the Media plugin and can show it in a
 * Xamarin.Forms Image passed to the constructor. Open starts the plugin and checks for camera
 * support. It then captures a photo, keeps it in a field exposed as File, shows its path in an
 * alert and points the image source at it. Failures inside Open become alerts instead of
 * exceptions.
 */
using System;
using Plugin.Media;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace NorlaTro.Helpers
{
    public class CameraHelper
    {
        /// <summary>
        /// Only an Open call that reaches the capture step overwrites this field. An early return
        /// for a missing camera leaves the earlier photo in place.
        /// </summary>
        Plugin.Media.Abstractions.MediaFile file;

        public CameraHelper(Image image)
        {
            ImageShow = image;
        }

        public Image ImageShow { get; set; }

        /// <summary>
        /// The photo last taken, or null when none was.
        /// </summary>
        public Plugin.Media.Abstractions.MediaFile File => file;

        public async Task Open()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "OK");
                    return;
                }

                file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Custom,
                    CustomPhotoSize = 30,
                    CompressionQuality = 60,
                    Directory = "Sample",
                    Name = "test.jpg"
                });

                if (file != null)
                {
                    await Application.Current.MainPage.DisplayAlert("File Location", file.Path, "OK");

                    if (ImageShow != null)
                    {
                        // The factory reads the field each time the stream is requested. A later
                        // capture that replaces file changes what a reload of this source shows.
                        ImageShow.Source = ImageSource.FromStream(() =>
                        {
                            return file.GetStream();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the plugin start, the capture or the earlier alerts ends
                // here, with its message shown under the app title.
                await Application.Current.MainPage.DisplayAlert(ProjectConstant.TitleAlertMessage, ex.Message, "OK");
            }
        }
    }
}
