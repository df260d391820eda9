// The host's scenes: what each scene of the build holds, registered under the names the scripts load.
using UnityEngine.SceneManagement;

namespace Host
{
	public static partial class Scenes
	{
		public static void Register()
		{
		}
	}
}
