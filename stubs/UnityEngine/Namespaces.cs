// Stand-in for UnityEngine.UI and UnityEngine.Analytics (Unity engine): imported by the game, no type taken from them; they only need to exist.
namespace UnityEngine.UI
{
	static class Namespace
	{
	}
}

namespace UnityEngine.Analytics
{
	static class Namespace
	{
	}
}
