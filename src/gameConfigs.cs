using UnityEngine;

public class gameConfigs : MonoBehaviour {

	public static gameConfigs mee;
	// The pref that the no-ads purchase sets to "true".
	public static string NoAdsDone = "NoAdsDone";
	public static int LEVELCOMPLETE_page = 4;

	void Start () {
		mee = this;
	}

	public void runActions(int page, int action){
		if(PlayerPrefs.GetString(NoAdsDone) == "true"){return;}
		Ads.show(page, action);
	}
}
