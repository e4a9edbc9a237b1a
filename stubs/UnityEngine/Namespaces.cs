// Stand-in for Unity's engine (UnityEngine): the namespaces UnityEngine.UI, UnityEngine.Networking and
// UnityEngine.SocialPlatforms, which src imports but does not use. Stand-in written for this project, not Unity's code.
namespace UnityEngine.UI
{
	internal static class Placeholder { }
}

namespace UnityEngine.Networking
{
	internal static class Placeholder { }
}

namespace UnityEngine.SocialPlatforms
{
	internal static class Placeholder { }
}
