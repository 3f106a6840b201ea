// Stand-in for Unity namespaces that src/ only imports (UnityEngine.UI.Extensions, UnityEngine.Networking, UnityEngine.SceneManagement, UnityEngine.iOS): empty declarations.
namespace UnityEngine.UI.Extensions
{
}

namespace UnityEngine.Networking
{
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.iOS
{
}
