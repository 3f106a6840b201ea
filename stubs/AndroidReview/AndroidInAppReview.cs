// Stand-in for the Android in-app review plugin: each request is recorded for the host to print and the review shows at once.
using System;
using System.Collections.Generic;

public static class AndroidInAppReview
{
    public static readonly List<string> Requests = new List<string>();

    public static void RequestReview(Action onFailed, Action onShown)
    {
        Requests.Add("in-app review shown");
        if (onShown != null)
        {
            onShown();
        }
    }
}
