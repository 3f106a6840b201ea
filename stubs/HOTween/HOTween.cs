// Stand-in for HOTween (Holoville.HOTween): imported by src, nothing used from it.
namespace Holoville.HOTween
{
}
