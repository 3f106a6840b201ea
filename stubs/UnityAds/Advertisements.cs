// Stand-in for Unity Ads (UnityEngine.Advertisements): imported by src, nothing used from it.
namespace UnityEngine.Advertisements
{
}
