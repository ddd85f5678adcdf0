// Stand-in for the video plugin's MediaPlayerCtrl, a video device: it reports the state and the video
// texture that the scene gives it.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

	public MEDIAPLAYER_STATE state;
	public Texture2D videoTexture;

	public MEDIAPLAYER_STATE GetCurrentState() => state;
	public Texture2D GetVideoTexture() => videoTexture;
}
