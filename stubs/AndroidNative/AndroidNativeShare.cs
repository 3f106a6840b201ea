// Stand-in for the Android native share plugin: shares are recorded for the host to print.
using System.Collections.Generic;

public static class AndroidNativeShare
{
    public static readonly List<string> Shares = new List<string>();

    public static void PostUrl(string url, string message)
    {
        Shares.Add(message + " " + url);
    }

    public static void PostImage(string url, byte[] image)
    {
        Shares.Add(url + " [image " + (image == null ? 0 : image.Length) + " bytes]");
    }
}
