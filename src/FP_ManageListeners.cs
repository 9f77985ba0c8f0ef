/*
 * Enables only the AudioListener components on GameObjects with one chosen name and disables all
 * others, choosing by screen type or by loaded scene name.
 */
using UnityEngine;

public class FP_ManageListeners : MonoBehaviour {

	public enum ListenerTypes {Menu, GamePlay};
	// Use this for initialization
	void Start () {
		ManageListeners();
	}

	public void SetAudioListener(ListenerTypes listenerType)
	{
		string name = "UI2 Screen Camera";
		if (listenerType == ListenerTypes.GamePlay)
			name = "GamePlayCamera";

		AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
		foreach(AudioListener listener in listeners)
		{
			// If no listener's object has the chosen name, every listener ends up disabled.
			listener.enabled = (listener.gameObject.name == name) ? true : false;
		}
	}

	public void ManageListeners()
	{
		AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
		string name = "GamePlayCamera";
		// A scene name containing "Loader" selects the main menu camera; any other scene uses the
		// gameplay camera.
		if (Application.loadedLevelName.Contains("Loader"))
			name = "MainMenuCamera";

		foreach(AudioListener listener in listeners)
		{
			listener.enabled = (listener.gameObject.name == name) ? true : false;
		}
	}

}
