using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a message into the Text on its own object one letter at a time. The pause runs on scaled
/// time, so the typing stands still while the game is paused.
/// </summary>
public class TextTyper : MonoBehaviour {

	public float letterPause = 0.05f;

	Text textComp;

	void Awake () {
		textComp = GetComponent<Text> ();
	}

	public void StartTexting (string message) {
		textComp.text = "";
		StartCoroutine (TypeText (message));
	}

	IEnumerator TypeText (string message) {
		foreach (char letter in message) {
			textComp.text += letter;
			yield return new WaitForSeconds (letterPause);
		}
	}
}
