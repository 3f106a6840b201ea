using System;
using System.Collections;
using UnityEngine;
#if UNITY_IOS
using UnityEngine.iOS;
#endif

#if UNITY_ANDROID
public class NativeReviewRequest
{
    private const float RETRY_OFFSET = 0.5f;

    public static IEnumerator RequestReview(Action failedCallback, Action showedCallback)
    {
        yield return null;
        AndroidInAppReview.RequestReview(failedCallback, showedCallback);
    }
}
#endif
