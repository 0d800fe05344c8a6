// Stand-in for the engine's scene manager (UnityEngine.SceneManagement): a scene is the builder that
// the host registered under its name with Engine.Register, and its build index is the order of
// registration.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {

		public static Scene GetActiveScene () {
			return new Scene { name = Engine.activeScene };
		}

		/// <summary>
		/// The scene loads at the end of the frame.
		/// </summary>
		public static void LoadScene (string sceneName) {
			Engine.nextScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync (string sceneName) {
			AsyncOperation op = new AsyncOperation { scene = sceneName, frame = Engine.frame };
			Engine.loads.Add (op);
			return op;
		}

		public static AsyncOperation LoadSceneAsync (int sceneBuildIndex) {
			return LoadSceneAsync (new List<string> (Engine.builders.Keys) [sceneBuildIndex]);
		}
	}
}
