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

        /// <summary>Kept in the phone's secure storage, which returns at once, not in its preferences.</summary>
        public static string PasswordSettings
        {
            get { return SecureStorage.GetAsync("password_settings").Result ?? string.Empty; }
            set { SecureStorage.SetAsync("password_settings", value).Wait(); }
        }
    }
}
