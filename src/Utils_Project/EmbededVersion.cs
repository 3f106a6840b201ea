/*
 * Holds the build version as a compile-time constant string with four dot-separated parts.
 */
namespace Utils_Project
{
    public static class EmbededVersion
    {
        public const string Version = "1.1.1.763";
    }
}
