/*
 * Keeps settings in PlayerPrefs. Awake stores and shows the build version, then restores the
 * quality and mute flags, applies the mute and sets their labels. The toggles flip, save and
 * relabel each setting; music volume switches between 0.25 and 0 and is not saved.
 */
using UnityEngine;
using UnityEngine.UI;
using beffio.OneMinuteGUI;

public class GameManager : MonoBehaviour
{
	public int version;

	public int videoQuality;
	public int audioMuted;

	public Text videoQualityText;
	public Text audioEnabledText;

	public Text loadingVersionText;
	public Text aboutVersionText;

	public AudioSource audioSource;
	
	void Awake ()
	{
		// Written before it is read back, so both labels show this build's version.
		PlayerPrefs.SetInt("_version", version);
		loadingVersionText.text = "v1.0 (" + PlayerPrefs.GetInt("_version") + ")";
		aboutVersionText.text = "v1.0 (" + PlayerPrefs.GetInt("_version") + ")";

		videoQuality = PlayerPrefs.GetInt("videoQuality");
		// Missing keys read as 0, so a first run starts unmuted with the 480p label.
		audioMuted = PlayerPrefs.GetInt("audioMuted");

		print ("Loaded version " + version);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		if (audioMuted == 0)
		{
			AudioListener.pause = false;
			audioEnabledText.text = "On";
		}
		else
		{
			AudioListener.pause = true;
			audioEnabledText.text = "Off";
		}
		
		if (videoQuality == 720)
		{
			videoQualityText.text = "720p";
		}
		else
		{
			videoQualityText.text = "480p";
		}
	}

	public void OpenLink (string link)
	{
		Application.OpenURL(link);
	}

	public void ToggleQuality ()
	{
		// Any stored value other than 720, including 0, switches to 720.
		if (videoQuality == 720)
		{
			PlayerPrefs.SetInt("videoQuality",480);
			videoQuality = 480;
			videoQualityText.text = "480p";
		}
		else
		{
			PlayerPrefs.SetInt("videoQuality",720);
			videoQuality = 720;
			videoQualityText.text = "720p";
		}
		Debug.Log ("Changed video quality to " + videoQuality);
	}

	public void ToggleAudio ()
	{
		// Any value other than 1 counts as unmuted and switches to muted.
		if (audioMuted == 1)
		{
			PlayerPrefs.SetInt("audioMuted",0);
			audioMuted = 0;
			AudioListener.pause = false;
			audioEnabledText.text = "On";
			Debug.Log ("Audio enabled");
		}
		else
		{
			PlayerPrefs.SetInt("audioMuted",1);
			audioMuted = 1;
			AudioListener.pause = true;
			audioEnabledText.text = "Off";
			Debug.Log ("Sound muted");
		}
	}

	public void ToggleMusic (int enabled)
	{
		if (enabled == 1)
		{
			audioSource.volume = 0.25f;
		}
		else
		{
			audioSource.volume = 0f;
		}
	}

	public void ToggleSilentMusic ()
	{
		// Any nonzero volume, not only 0.25, is silenced.
		if (audioSource.volume == 0)
		{
			audioSource.volume = 0.25f;
		}
		else
		{
			audioSource.volume = 0f;
		}
	}
}
