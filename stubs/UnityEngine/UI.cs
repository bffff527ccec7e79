// Stand-in for Unity's UI, scene manager and the Unity Ads service.
using System;

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Toggle : Component {
		public bool isOn = true;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		/// <summary>
		/// The host's code that creates a scene's objects by name.
		/// </summary>
		public static Action<string> build;
		static string active = "";
		static string pending;

		public static Scene GetActiveScene () {
			return new Scene { name = active };
		}

		public static void LoadScene (string sceneName) {
			pending = sceneName;
		}

		internal static void LoadPending () {
			if (pending == null) {
				return;
			}
			foreach (GameObject g in Engine.objects) {
				g.destroyed = true;
			}
			Engine.objects.Clear ();
			Engine.coroutines.Clear ();
			active = pending;
			pending = null;
			build (active);
			foreach (GameObject g in Engine.objects.ToArray ()) {
				Engine.Awake (g);
			}
		}
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	/// <summary>
	/// The ad service: ready, and each ad runs to the end. Only tests change that.
	/// </summary>
	public static class Advertisement {
		public static bool ready = true;
		public static ShowResult result = ShowResult.Finished;
		public static int shown;

		public static bool IsReady (string placementId) {
			return ready;
		}

		public static void Show (string placementId, ShowOptions options = null) {
			shown++;
			Debug.Log ("Ad \"" + placementId + "\" shown");
			if (options != null && options.resultCallback != null) {
				options.resultCallback (result);
			}
		}
	}
}
