/*
 * Wraps Unity's GUI.Button and GUILayout.Button so a click also plays the named clip from
 * Resources/Sounds/FX through AudioManager's SFX sources, returning true only on the frame the
 * button is clicked.
 */
using UnityEngine;

public class CustomGUIButton : MonoBehaviour {
	public static bool GUIButton (Rect rect, string soundName, string text, GUIStyle guiStyle)
	{
		if(GUI.Button(rect, text, guiStyle))
		{
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX, Resources.Load("Sounds/FX/" + soundName) as AudioClip, false);
			
			return true;
		} else {
			return false;
		}
	}

	public static bool GUILayoutButton (string soundName, string text, GUIStyle guiStyle, params GUILayoutOption[] options)
	{
		if(GUILayout.Button(text, guiStyle, options))
		{
			AudioManager.SetAudioPlay(AudioManager.SoundType.SFX, Resources.Load("Sounds/FX/" + soundName) as AudioClip, false);
			return true;
		} else {
			return false;
		}
	}
}
