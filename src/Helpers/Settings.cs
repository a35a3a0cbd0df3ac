using Xamarin.Essentials;

namespace NorlaTro.Helpers
{
    public static class Settings
    {
        public static string UsernameSettings
        {
            get { return Preferences.Get("username_settings", string.Empty); }
            set { Preferences.Set("username_settings", value); }
        }

        public static string PasswordSettings
        {
            get { return Preferences.Get("password_settings", string.Empty); }
            set { Preferences.Set("password_settings", value); }
        }
    }
}
