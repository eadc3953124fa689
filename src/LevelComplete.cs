/*
 * Runs the level-complete screen. On start it adds coins and score to PlayerPrefs and rescales
 * every child GUITexture from a 1280x800 design. It then parks the board, labels and buttons off
 * screen and slides them in with iTween, lighting one to three stars by the saved time. Update
 * counts the shown numbers up toward their saved totals and handles button taps. On level 3, until
 * "Rate" is set, a rate popup holds back the slide-in until yes or no is tapped.
 */
using UnityEngine;

public class LevelComplete : MonoBehaviour {
public GUITexture board;	
	public GUITexture retry,next,home,facebook;
	public GUIText scoreBonus,levelScore,totalScore,totalCoins;
	
	/// <summary>
	/// Target values, set once in Start; the _i fields below are what is shown and climb toward
	/// them frame by frame.
	/// </summary>
	int score_Bonus;
	int level_Score;
	int total_Score;
	int total_Coins;
	
	int score_Bonus_i;
	int level_Score_i;
	int total_Score_i;
	int total_Coins_i;
	
	public GUITexture star_1,star_2,star_3;
	public GUITexture ratePop,yes,no;
	private int CurrentLevel;
	public GUITexture[] allTextures;
	bool isLevel3;

	/// <summary>
	/// Design resolution that all pixelInset sizes are authored against.
	/// </summary>
	private float buildTexPageWidth = 1280f;
	private float buildTexPageHeight = 800f;

	/// <summary>
	/// Scales a design-size inset to the screen, width and height separately, and resets its origin
	/// to 0,0; for example, 200 wide on a 1920-pixel screen becomes 1920*(200/1280)=300.
	/// </summary>
	void GuiTextureSizer (GUITexture guitextureName, float textureWidth, float textureHeight)
	{

		guitextureName.pixelInset = new Rect (0, 0, Screen.width * (textureWidth / buildTexPageWidth), Screen.height * (textureHeight / buildTexPageHeight));
	}

void ShowAd(){
		gameConfigs.mee.runActions(gameConfigs.LEVELCOMPLETE_page,2);
	}



	void Start () {
		Invoke("ShowAd",0.45f);
		
				
		// total_Coins_i keeps the amount from before this award, so the coin label counts up from
		// it in Update.
		total_Coins = PlayerPrefs.GetInt("Total_Coins");
		total_Coins_i = PlayerPrefs.GetInt("Total_Coins");
		CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");

		// Finishing a level beyond the saved Unlock_Levels raises it and pays 10000 coins, while a
		// replay pays 5000; for example, Unlock_Levels 4 and CurrentLevel 5 stores 5 and adds
		// 10000.
		if(CurrentLevel > PlayerPrefs.GetInt("Unlock_Levels"))
		{
			PlayerPrefs.SetInt("Unlock_Levels",CurrentLevel);
			total_Coins += 10000;
		}
		else{total_Coins += 5000;}
		PlayerPrefs.SetInt("Total_Coins",total_Coins);
		
		// Time bonus by the saved "Time" value (time left): above 50 gives 1500, above 30 up to 50
		// gives 1000, 30 or less gives 500.
		if(PlayerPrefs.GetFloat("Time") > 50){score_Bonus = 1500;}
		else if(PlayerPrefs.GetFloat("Time") <= 50 && PlayerPrefs.GetFloat("Time") > 30){score_Bonus = 1000;}
		else if(PlayerPrefs.GetFloat("Time") <= 30){score_Bonus = 500;}
		
		
		level_Score = 1000;
		
	
		// total_Score_i also starts at the old total; with the 1000 level score and a 1500 bonus,
		// a saved 3000 becomes 5500.
		total_Score_i = PlayerPrefs.GetInt("Total_Score");
		total_Score = PlayerPrefs.GetInt("Total_Score");
		total_Score += level_Score + score_Bonus; 
		PlayerPrefs.SetInt("Total_Score",total_Score);

		allTextures = transform.GetComponentsInChildren<GUITexture>();

		// Each texture's authored inset size is passed back in as its design size, so this must
		// run once per texture; a second pass would scale the already scaled size again.
		for (int i = 0; i < allTextures.Length; i++) 
		{
			
			GuiTextureSizer (allTextures [i], allTextures [i].pixelInset.width, allTextures [i].pixelInset.height);
		}

		// Positions places the board and buttons off screen, so the tween that brings them in has
		// to run after it.
		Positions();
		
		
		
		
		// While the popup is up, TweenLevelComplete is not called here; the yes or no handler in
		// Update starts it instead.
		if(CurrentLevel == 3 && PlayerPrefs.GetInt("Rate") == 0)
		{
			ratePop.gameObject.SetActive(true);
			yes.gameObject.SetActive(true);
			no.gameObject.SetActive(true);
			

		}
		else
		{
			ratePop.gameObject.SetActive(false);
			yes.gameObject.SetActive(false);
			no.gameObject.SetActive(false);
			
			TweenLevelComplete();
		}
		// Integer division ties font size to screen width, e.g. 1280/30 gives 42.
		scoreBonus.fontSize = Screen.width/30;
		levelScore.fontSize = Screen.width/30;
		totalScore.fontSize = Screen.width/30;
		totalCoins.fontSize = Screen.width/30;
		// Labels start at x 1.5, past the right edge, and slide to 0.53 in TweenLevelComplete.
		scoreBonus.transform.position = new Vector3(1.5f,0.7f,10);
		levelScore.transform.position = new Vector3(1.5f,0.615f,10);
		totalScore.transform.position = new Vector3(1.5f,0.525f,10);
		totalCoins.transform.position = new Vector3(1.5f,0.445f,10);
		
		print(PlayerPrefs.GetInt("Total_Coins"));
		Invoke("ShowAch",0.5f);
		
		
		
	}
	void NoTrue(){
		no.gameObject.SetActive(true);
	}
	void ShowAch(){
	}
		
	
	
	void Update () {
		
		// The activeInHierarchy test stops taps on the hidden button from counting after the popup
		// closes.
		if(yes.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0) && yes.gameObject.activeInHierarchy)
		{
			
			PlayerPrefs.SetInt("Rate",1);
			
			ratePop.gameObject.SetActive(false);
			yes.gameObject.SetActive(false);
			no.gameObject.SetActive(false);
			

			// Yes stores Rate as 1 so the popup does not come back, then delays the slide-in by
			// 1.2 s while the store page opens.
			Invoke("TweenLevelComplete",1.2f);
			Application.OpenURL("market://details?id=" + "com.daldalor.schoolbus3d");
			
		}
		if(no.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0) && no.gameObject.activeInHierarchy)
		{
			
			PlayerPrefs.SetInt("Rate",1);
			
			ratePop.gameObject.SetActive(false);
			yes.gameObject.SetActive(false);
			no.gameObject.SetActive(false);
			TweenLevelComplete();
			
		}
	if(Input.GetKeyDown(KeyCode.Escape))
	{ 
		Menu.menuNumber = 2;
		Application.LoadLevel("MenuManager");

		
	}
		
		
		
		//For Setting Score
		if(score_Bonus_i < score_Bonus){score_Bonus_i += 50;}
		// Counters step by 50, or 200 for coins, each frame until they reach their targets. Every
		// award here is a multiple of its step, so they land exactly; a 5000-coin award takes 25
		// frames.
		if(level_Score_i < level_Score){level_Score_i += 50;}
		if(total_Score_i < PlayerPrefs.GetInt("Total_Score")){total_Score_i += 50;}
		if(total_Coins_i < PlayerPrefs.GetInt("Total_Coins")){total_Coins_i += 200;}
		
		scoreBonus.GetComponent<GUIText>().text = "" + score_Bonus_i;
		levelScore.GetComponent<GUIText>().text = "" + level_Score_i;
		totalScore.GetComponent<GUIText>().text = "" + total_Score_i;
		totalCoins.GetComponent<GUIText>().text = "" + total_Coins_i;
		
		
		
		// Retry loads the Loading scene without setting Loading.levelName, so it loads whatever
		// name that static last held.
		if(retry.GetScreenRect().Contains(Input.mousePosition)  && Input.GetMouseButtonDown(0))
			{
				 Application.LoadLevel("Loading");
			
			}
		if(next.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			Menu.menuNumber = 2;
			Application.LoadLevel("MenuManager");
			
		}
		if(facebook.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		 {
		 }
		// Home goes through Loading to MenuManager with menuNumber 1, while next and Escape open
		// MenuManager directly with 2.
		if(home.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			Menu.menuNumber = 1;
			Application.LoadLevel("Loading");
			Loading.levelName = "MenuManager";
			
		}
		
	}
	/// <summary>
	/// Positions are in viewport terms: the board at x 1.5 and the buttons at y -1.5 lie outside
	/// the 0 to 1 screen range until tweened in.
	/// </summary>
	void Positions(){
		board.transform.position = new Vector3(1.5f,0.15f,0);
		retry.transform.position = new Vector3(0.46f,-1.5f,5);
		next.transform.position = new Vector3(0.65f,-1.5f,5);
		home.transform.position = new Vector3(0.27f,-1.5f,5);
		facebook.transform.position = new Vector3(0.4f,-1.5f,10);
		star_1.transform.position = new Vector3(0.415f,0.81f,10);
		star_2.transform.position = new Vector3(0.46f,0.815f,10);
		star_3.transform.position = new Vector3(0.541f,0.81f,10);

	}
	/// <summary>
	/// A saved Time above 10 animates three stars, above 5 up to 10 animates two, and 5 or less
	/// one, 0.4 s apart from a 0.8 s delay. Board, labels and buttons then slide in with staggered
	/// delays.
	/// </summary>
	void TweenLevelComplete()
	{
		if(PlayerPrefs.GetFloat("Time") > 10)
		{
		iTween.ScaleTo(star_1.gameObject,iTween.Hash("x",0,"y",0,"time",0.4,"delay",0.8,"easetype","easeOutQuint"));
		iTween.FadeTo(star_1.gameObject,iTween.Hash("alpha",1,"time",0.3,"delay",0.8,"easetype","easeOutQuint"));
		iTween.ScaleTo(star_2.gameObject,iTween.Hash("x",0,"y",0,"time",0.4,"delay",1.2,"easetype","easeOutQuint"));
		iTween.FadeTo(star_2.gameObject,iTween.Hash("alpha",1,"time",0.3,"delay",1.2,"easetype","easeOutQuint"));
		iTween.ScaleTo(star_3.gameObject,iTween.Hash("x",0,"y",0,"time",0.4,"delay",1.6,"easetype","easeOutQuint"));
		iTween.FadeTo(star_3.gameObject,iTween.Hash("alpha",1,"time",0.3,"delay",1.6,"easetype","easeOutQuint"));
		}
		else if(PlayerPrefs.GetFloat("Time") <=10 && PlayerPrefs.GetFloat("Time") > 5)
		{
		iTween.ScaleTo(star_1.gameObject,iTween.Hash("x",0,"y",0,"time",0.4,"delay",0.8,"easetype","easeOutQuint"));
		iTween.FadeTo(star_1.gameObject,iTween.Hash("alpha",1,"time",0.3,"delay",0.8,"easetype","easeOutQuint"));
		iTween.ScaleTo(star_2.gameObject,iTween.Hash("x",0,"y",0,"time",0.4,"delay",1.2,"easetype","easeOutQuint"));
		iTween.FadeTo(star_2.gameObject,iTween.Hash("alpha",1,"time",0.3,"delay",1.2,"easetype","easeOutQuint"));
		}
		else if(PlayerPrefs.GetFloat("Time") <=5){
		iTween.ScaleTo(star_1.gameObject,iTween.Hash("x",0,"y",0,"time",0.4,"delay",0.8,"easetype","easeOutQuint"));
		iTween.FadeTo(star_1.gameObject,iTween.Hash("alpha",1,"time",0.3,"delay",0.8,"easetype","easeOutQuint"));
		}
		iTween.MoveTo(board.gameObject,iTween.Hash("x",0.2f,"time",0.75,"delay",0,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(scoreBonus.gameObject,iTween.Hash("x",0.53f,"time",0.75,"delay",0.05,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(levelScore.gameObject,iTween.Hash("x",0.53f,"time",0.75,"delay",0.1,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(totalScore.gameObject,iTween.Hash("x",0.53f,"time",0.75,"delay",0.15,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(totalCoins.gameObject,iTween.Hash("x",0.53f,"time",0.75,"delay",0.2,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(retry.gameObject,iTween.Hash("y",0.175f,"time",0.75,"delay",0.1,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(next.gameObject,iTween.Hash("y",0.175f,"time",0.75,"delay",0.2,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(home.gameObject,iTween.Hash("y",0.175f,"time",0.75,"delay",0.3,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(facebook.gameObject,iTween.Hash("y",0.05f,"time",0.75,"delay",0.35,"easetype",iTween.EaseType.easeOutBack));
	
	
	}
	
	
}
