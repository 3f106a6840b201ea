// Stand-in for the Unity engine (UnityEngine.ScriptableObject): a data asset.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
