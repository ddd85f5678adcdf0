/*
 * Every frame, greets the user stored under currentUser on two labels. The object named
 * StartButton is enabled only when a user is stored, and is greyed out otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUsername : MonoBehaviour {

	public Text usernameText1;
	public Text usernameText2;

	public Sprite defaultAvatar;

	private Color initialColor;
	
	// Use this for initialization
	void Start () {
		// Captured once so Update can restore the button's colour after greying it.
		initialColor = GameObject.Find("StartButton").GetComponent<Image>().color;
	}
	
	// Update is called once per frame
	void Update () 
	{
		usernameText1.text = "Hello " + PlayerPrefs.GetString("currentUser") + "!";
		usernameText2.text = "Hello " + PlayerPrefs.GetString("currentUser") + "!";
		// A missing key also reads as an empty string, so with no stored user the welcome text is
		// shown.
		if (PlayerPrefs.GetString("currentUser") == "")
		{
			usernameText1.text = "Welcome!";
			usernameText2.text = "Welcome!";
			GameObject.Find("StartButton").GetComponent<Button>().interactable = false;
			GameObject.Find("StartButton").GetComponent<Image>().color = Color.gray;
		}
		else
		{
			GameObject.Find("StartButton").GetComponent<Button>().interactable = true;
			GameObject.Find("StartButton").GetComponent<Image>().color = initialColor;
		}
	}
}
