/*
 * Shared string constants: alert titles, a generic failure message, and the base address that
 * image file names are appended to.
 */
namespace NorlaTro.Helpers
{
    public static class ProjectConstant
    {
        public const string TitleAlertMessage = "V Connect";
        public const string TitleAlertMessageError = "Error";
        public const string ResponseNotSuccessCode = "Error!! Please try again";
        public const string ImageHost = "http://openapi.example:3000/assets/vconnect/";
    }
}
