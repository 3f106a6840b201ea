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
        // The size is read from the JPEG's baseline frame header.
        string size = (image == null ? 0 : image.Length) + " bytes";
        for (int i = 0; image != null && i + 8 < image.Length; i++)
        {
            if (image[i] == 0xFF && image[i + 1] == 0xC0)
            {
                size = ((image[i + 7] << 8) | image[i + 8]) + "x" + ((image[i + 5] << 8) | image[i + 6]);
                break;
            }
        }
        Shares.Add(url + " [image " + size + "]");
    }
}
