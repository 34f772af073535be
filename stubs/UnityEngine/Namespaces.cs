// Stand-in for UnityEngine.UI (Unity engine): imported by the game, no type taken from it; it only needs to exist.
namespace UnityEngine.UI
{
	static class Namespace
	{
	}
}
