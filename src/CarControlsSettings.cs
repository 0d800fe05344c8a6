/*
 * Three public handlers for control-scheme choices; each only plays the shared button sound, and
 * Start does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarControlsSettings : MonoBehaviour {


	public AudioSource buttonAudioSource;

	void Start () {
		
	}
	
	public void SteeringControls () {

		
		buttonAudioSource.Play ();
	}

	public void TiltControl () {

		buttonAudioSource.Play ();
	}

	public void ButtonsControls () {

		buttonAudioSource.Play ();
	}
}
