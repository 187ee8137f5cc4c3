// Stand-in for Unity's UnityEngine.UI, UnityEngine.AI and UnityEngine.SceneManagement namespaces (headless engine
// replacement): the scripts only import them, so each needs only to exist.
namespace UnityEngine.UI
{
	internal static class Placeholder
	{
	}
}

namespace UnityEngine.AI
{
	internal static class Placeholder
	{
	}
}

namespace UnityEngine.SceneManagement
{
	internal static class Placeholder
	{
	}
}
