using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
	public GameObject loadGameB;
	public string moreApps;
	public string reviewApps;

	void Start () {
		// A "Load" value of 0, which GetInt also returns when the key was never saved, disables
		// the load button and halves the alpha of its first child's text.
		if (PlayerPrefs.GetInt ("Load") == 0) {
			loadGameB.GetComponent<Button> ().interactable = false;
			Color labelColor = loadGameB.transform.GetChild(0).GetComponent<Text>().color;
			loadGameB.transform.GetChild(0).GetComponent<Text>().color = new Color(labelColor.r, labelColor.g, labelColor.b, 0.5f);
		} 
	}

	public void LoadGame () {
		PlayerPrefs.SetInt ("Load", 1);
		Application.LoadLevel (1);
	}

	public void NewGame () {
		// Resetting the flag means the next Start in this menu disables the load button again.
		PlayerPrefs.SetInt ("Load", 0);
		Application.LoadLevel (1);
	}

	public void MoreApps () {
		Application.OpenURL("market://search?q=pub:" + moreApps);
	}
	
	public void ReviewApps () {
		Application.OpenURL("market://details?id=" + reviewApps);
	}
}
