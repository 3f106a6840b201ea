// Stand-in for Unity Ads (UnityEngine.Monetization): the callbacks of a shown ad.
using System;

namespace UnityEngine.Monetization
{
    public class ShowAdCallbacks
    {
        public Action<ShowResult> finishCallback;
    }
}
