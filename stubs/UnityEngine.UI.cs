// Stand-in for the engine's UI (UnityEngine.UI): the values that the scripts read and write, held as
// components. Nothing is drawn.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public float fillAmount = 1f;
	}

	public class Slider : Component {
		public float value;
	}

	public class Toggle : Component {
		public bool isOn;
	}
}
