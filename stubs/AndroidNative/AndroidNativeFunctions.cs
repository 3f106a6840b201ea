// Stand-in for the Android native functions plugin: toasts are recorded for the host to print.
using System.Collections.Generic;

public static class AndroidNativeFunctions
{
    public static readonly List<string> Toasts = new List<string>();

    public static void ShowToast(string message)
    {
        Toasts.Add(message);
    }
}
