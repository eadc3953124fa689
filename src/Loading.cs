/*
 * Loads the scene named in the static levelName in the background and shows its progress as a
 * growing bar and a percentage until the load is done.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	public static string levelName = string.Empty;
public GUITexture bar_1;
	public GUITexture bar_2;
	public GUIText percentage;
	
	private AsyncOperation checkThisForProgress;
	private float barWidth;
	
	private float buildTextureWidth = 1280f;
	private float buildTextureHeight = 800f;
	
	void Start()
	{
		GuiTextureResizer(bar_1,406f,20f);
		GuiTextureResizer(bar_2,17f,17f);
		checkThisForProgress = Application.LoadLevelAsync(levelName);
		// The bar width is read after resizing, so it is in screen pixels.
		barWidth = this.bar_1.pixelInset.width;
		percentage.fontSize = Screen.width/30;
	}
	
	void Update()
	{
		
		float newProgress;
		// Progress gets 0.1 added, so 0.9 reads as 100%; for example, 0.45 shows 55% and widens
		// bar_2 to 0.55 of bar_1's width.
		newProgress = (checkThisForProgress.progress +0.1f) * 100;
		newProgress = (float)System.Math.Round(newProgress,0);
		Debug.Log("Progress: " + checkThisForProgress.progress);
		if(!checkThisForProgress.isDone)
		{
			this.bar_2.pixelInset = new Rect(this.bar_2.pixelInset.x,this.bar_2.pixelInset.y,(checkThisForProgress.progress + (0.1f)) * barWidth ,this.bar_2.pixelInset.height);
			percentage.GetComponent<GUIText>().text = ""+newProgress + "%";
			
		}
	}
	
	void GuiTextureResizer(GUITexture guiTextureName,float textureWidth,float textureHeight)
	{
		guiTextureName.pixelInset = new Rect(0,0,Screen.width * (textureWidth/buildTextureWidth),Screen.height * (textureHeight/buildTextureHeight));
	}
}
