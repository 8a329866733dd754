// Stand-in for Unity's UI (UnityEngine is an engine and is not rebuilt): texts, images and buttons
// keep what the scripts set; the host presses a button by sending ButtonPress to its object.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour { }

	public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
	}
}
