// Stand-in for the Unity engine (not Unity itself): the UI components, scene loading, and the Unity
// Ads namespace that LockScript imports and calls nothing of.
using System;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	/// <summary>onClick is the click the button is bound to; the host fires it on release.</summary>
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public Action onClick;
		public Image image => GetComponent<Image>();
	}

	public class Slider : MonoBehaviour
	{
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The scene is swapped at the end of the frame.</summary>
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.pendingScene = sceneBuildIndex;
		}

		public static void LoadScene(string sceneName)
		{
			Engine.pendingScene = sceneName;
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
	}
}
