/*
 * Static helpers over the device's secure storage. They read the stored username and user group,
 * and fetch a profile through SolriVel.GetUserProfiles when none is loaded yet.
 */
using NorlaTro.Models;
using NorlaTro.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NorlaTro.Helpers
{
    public static class Utils
    {
        public static async Task<UserProfiles> LoadUserProfiles(UserProfiles user)
        {
            // A null profile or one with objid 0 counts as not loaded and is fetched again by the
            // stored username. Any other profile is returned unchanged.
            if (user == null || user.objid == 0)
            {
                user = await SolriVel.GetUserProfiles(await SecureStorage.GetAsync("username"));
            }

            return user;
        }

        public static async Task<string> GetUsername()
        {
            try
            {
                return await SecureStorage.GetAsync("username");
            }
            catch
            {
                // Unlike LoadUserProfiles, these readers turn a storage exception into an empty
                // string.
                return string.Empty;
            }
        }

        public static async Task<string> GetUsergroup()
        {
            try
            {
                return await SecureStorage.GetAsync("usergroup");
            }
            catch
            {
                return string.Empty;
            }
        }

    }
}
