// Stand-in for the Control Freak 2 input kit (ControlFreak2): a key press is handed on to the
// engine's Input.
using UnityEngine;

namespace ControlFreak2 {

	public static class CF2Input {

		public static bool GetKeyDown (KeyCode key) {
			return Input.GetKeyDown (key);
		}
	}
}
