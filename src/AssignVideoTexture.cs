using UnityEngine;
using UnityEngine.UI;

public class AssignVideoTexture : MonoBehaviour
{
    public MediaPlayerCtrl mediaPlayerCtrl;
    public Texture2D texture;

    // Use this for initialization
    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
		// Re-read every frame; mediaPlayerCtrl must be assigned or this throws each frame.
		texture = mediaPlayerCtrl.GetVideoTexture();
	}
}
