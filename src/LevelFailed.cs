/*
 * Runs the level-failed screen. Start rescales child GUITextures from a 1280x800 design, picks a
 * headline and a hint at random by failure cause, and writes them to two labels. Crash messages
 * apply when Health is 3, and time-over messages apply when the saved Time is under 2 and override
 * them. A pick-up hint already held in the static newText keeps its text but gets its own
 * headline. Update handles Escape, retry, more games and home.
 */
using UnityEngine;

public class LevelFailed : MonoBehaviour {
public GUITexture board;
public GUITexture retry,moreGames,home;
public GUIText text,text_2;
public static string newText,newText_2;
private int randomNumber;//To show reasons for Level Failure
private int randomNumber_2;//to show reasons for  Level Failure
private int randomNumber_3;//To show reasons for Level Failure
private float buildTexPageWidth = 1280f;
	private float buildTexPageHeight = 800f;

	void GuiTextureSizer (GUITexture guitextureName, float textureWidth, float textureHeight)
	{

		guitextureName.pixelInset = new Rect (0, 0, Screen.width * (textureWidth / buildTexPageWidth), Screen.height * (textureHeight / buildTexPageHeight));
	}
	
	public GUITexture[] allTextures;

	void ShowAd(){

		gameConfigs.mee.runActions(gameConfigs.LEVELCOMPLETE_page,2);
	}

	void Start () {
Invoke("ShowAd",0.1f);

		randomNumber = Random.Range(0,6);
		// Integer Random.Range excludes the upper bound, so this picks 0, 1 or 2.
		randomNumber_2 = Random.Range(0,3);
		randomNumber_3 = Random.Range(0,1);
		
		allTextures = transform.GetComponentsInChildren<GUITexture>();
		
		// Run once per texture, since each authored inset size is taken as the design size.
		for (int i = 0; i < allTextures.Length; i++) 
		{
			
			GuiTextureSizer (allTextures [i], allTextures [i].pixelInset.width, allTextures [i].pixelInset.height);
		}

		// The headline text_2 is sized larger (width/25) than the hint (width/30).
		text.fontSize = Screen.width/30;
		text_2.fontSize = Screen.width/25;

		// Health 3 selects one of the crash messages; Random.Range(0,6) yields 0 to 5 here.
		if(PlayerPrefs.GetInt("Health") == 3)
		{
			if(randomNumber == 0)
		{
			newText_2 = "Crashed";
			// Each message has its own x, with longer hints starting further left: 0.245 for the
			// longest here and 0.315 for the shortest.
			text_2.transform.position = new Vector3(0.43f,0.67f,10);
			newText = "Drive smart and avoid crashing!";
			text.transform.position = new Vector3(0.31f,0.55f,10);
		}
		else if(randomNumber == 1)
		{
			newText_2 = "Crashed";
			text_2.transform.position = new Vector3(0.43f,0.67f,10);
			newText = "Your destination is reward for safe driving!";
			text.transform.position = new Vector3(0.245f,0.55f,10);
		}
		else if(randomNumber == 2)
		{
			newText_2 = "Damaged";
			text_2.transform.position = new Vector3(0.43f,0.67f,10);
			newText = "Careful driving will help you reach on time!";
			text.transform.position = new Vector3(0.245f,0.55f,10);
		}
		else if(randomNumber == 3)
		{
			newText_2 = "Damaged";
			text_2.transform.position = new Vector3(0.43f,0.67f,10);
			newText = "Children on board, drive safe!";
			text.transform.position = new Vector3(0.315f,0.55f,10);
		}	
		else if(randomNumber == 4)
		{
			newText_2 = "Repair";
			text_2.transform.position = new Vector3(0.445f,0.67f,10);
			newText = "Drive carefully and drop children safe!";
			text.transform.position = new Vector3(0.28f,0.55f,10);
		}	
		else if(randomNumber == 5)
		{
			newText_2 = "Repair";
			text_2.transform.position = new Vector3(0.445f,0.67f,10);
			newText = "Avoid crashing and be the safe driver!";
			text.transform.position = new Vector3(0.28f,0.55f,10);
		}
		}
		// This check comes after the crash block, so with Health 3 and Time under 2 the time-over
		// message replaces the crash one.
		if(PlayerPrefs.GetFloat("Time") < 2)
		{
			if(randomNumber_2 == 0)
			{
				newText_2 = "Time Over";
				text_2.transform.position = new Vector3(0.42f,0.67f,10);
				newText = "Hurry Up. Drive as fast as you can!";
				text.transform.position = new Vector3(0.3f,0.55f,10);
			}
			else if(randomNumber_2 == 1)
			{
				newText_2 = "Time Over";
				text_2.transform.position = new Vector3(0.42f,0.67f,10);
				newText = "Is it a great feeling to be a slow driver?";
				text.transform.position = new Vector3(0.27f,0.55f,10);
			}
			else if(randomNumber_2 == 2)
			{
				newText_2 = "Time Over";
				text_2.transform.position = new Vector3(0.42f,0.67f,10);
				newText = "You need to hurry up before time up!";
				text.transform.position = new Vector3(0.275f,0.55f,10);
			}
		}
		
		// Neither block above sets these strings, so they match only when the static newText
		// already held one on entry to Start. The hint then keeps its text, and only the headline
		// and positions change. If no branch applies, the static values from before are shown
		// unchanged.
		if(newText == "You missed a pick up!")
		{
			newText_2 = "Pick up Missed";
			text_2.transform.position = new Vector3(0.385f,0.67f,10);
			text.transform.position = new Vector3(0.375f,0.55f,10);
		}
		else if(newText =="Children are waiting, never miss your pick-up")
		{
			newText_2 = "Pick up Missed";
			text_2.transform.position = new Vector3(0.385f,0.67f,10);
			text.transform.position = new Vector3(0.235f,0.55f,10);
		}
		
		
		text.GetComponent<GUIText>().text = newText;
		
		text_2.GetComponent<GUIText>().text = newText_2;
		Positions();
		
		
		
	}
	void Update () {
		 if(Input.GetKeyDown(KeyCode.Escape))
        { 
          Menu.menuNumber = 2;
          Application.LoadLevel("MenuManager");

          
        }
	// Retry loads Loading with whatever level name it last held.
	if(retry.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
			{
				 Application.LoadLevel("Loading");
			
			}
		if(moreGames.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{	
			Application.OpenURL("market://search?q=pub:" +"Example Studio");
			print("moregames");
		}
		// Home goes through Loading to MenuManager with menuNumber 1, while Escape opens
		// MenuManager directly with 2.
		if(home.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			Menu.menuNumber = 1;
			Application.LoadLevel("Loading");
			Loading.levelName = "MenuManager";
			
		}
	}
	/// <summary>
	/// Here the buttons are placed on screen at y 0.28 at once, and nothing tweens them.
	/// </summary>
	void Positions(){
	board.transform.position = new Vector3(0.2f,0.25f,0);
	retry.transform.position = new Vector3(0.46f,0.28f,5);
	moreGames.transform.position = new Vector3(0.65f,0.28f,5);
	home.transform.position = new Vector3(0.27f,0.28f,5);
	}
	
}
