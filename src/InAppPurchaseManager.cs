/*
 * Connects the game to the Google Play billing plugin and turns store purchases into saved
 * unlocks. Start initializes the billing helper and subscribes this component's handlers to the
 * plugin's static events. Five seconds later it queries inventory for the SKUs in allSkus. The
 * inventory handler stores each SKU's price in PlayerPrefs and asks the plugin to consume every
 * owned purchase, and a successful consume grants the reward. Shared state lives in the static
 * fields and in PlayerPrefs keys that other code reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InAppPurchaseManager : MonoBehaviour {

	/// <summary>
	/// The reward handlers match product ids by index, so this order is fixed: 0 removes ads, 1
	/// unlocks levels, 2 unlocks buses.
	/// </summary>
	public static string[] allSkus = new string[3] { "com.thegame.hillschoolbus.noads", "com.thegame.hillschoolbus.unlockalllevels",
		                              						 "com.thegame.hillschoolbus.unlockalltrucks" };


	public static string pricesArrayKey = "pricesArrayKey";

	public static List<string> prices = new List<string>();

	/// <summary>
	/// Stays null until the first successful inventory query assigns the plugin's SKU list.
	/// </summary>
	public static List<GoogleSkuInfo> storeProducts;



	void Start () {

	
		// This local array hides the static prices list, which stays empty; only the PlayerPrefsX
		// entry under pricesArrayKey is written, and it is rewritten on every Start.
		string[] prices = new string[]{"1" , "2" , "3"};
		PlayerPrefsX.SetStringArray (pricesArrayKey,prices);
		// This is the "Android License Key" for this application.  This can
		// be found at the "Services & APIs" section of the Google Play Developer Console.

		string publicKey = "your public key from the Android developer portal here";

		publicKey="YOUR_GOOGLE_PLAY_LICENSE_KEY";

		// initialize the helper with the android public key
		GoogleIAB.init( publicKey );
		
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

		// Invoke looks the method up by its string name, so renaming initQueryInventory silently
		// stops the inventory query.
		Invoke ("initQueryInventory",5f);


	}



	void initQueryInventory () {
	
		GoogleIAB.queryInventory( allSkus );
	}

	void billingSupportedEvent()	{
		Debug.Log( "Renlatia billingSupportedEvent" );
	}
	
	
	void billingNotSupportedEvent( string error )	{
		Debug.Log( "Renlatia billingNotSupportedEvent: " + error );
	}



	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "Renlatia purchased Item=" +purchase.productId);


		// The first three grants set fixed values (the "true" flag, 30 levels, 10 buses) instead
		// of adding to them, so granting one twice gives the same saved state.
		if ( purchase.productId == allSkus[0] ){
			PlayerPrefs.SetString(gameConfigs.NoAdsDone,"true");

		}
		else if ( purchase.productId == allSkus[1] ){
			PlayerPrefs.SetInt("Unlock_Levels",30);
		}
		else if ( purchase.productId == allSkus[2] ){
			PlayerPrefs.SetInt("Unlock_Buses",10);
		}
		else if ( purchase.productId == allSkus[3] ){
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+100);
		}
		else if ( purchase.productId == allSkus[4] ){
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+300);
		}
		else if ( purchase.productId == allSkus[5] ){
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+500);
		}
		else if ( purchase.productId == allSkus[6] ){
			for ( int i = 0 ; i < 12; i++){
				string playerName = "Player"+(i+1).ToString();
				PlayerPrefs.SetInt(playerName,1);
			}
		}
		else {
			GoogleIAB.consumeProduct( purchase.productId );
		}


	}


	
	void purchaseFailedEvent( string error, int response )	{
		Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
		// Querying inventory again lets a purchase that was actually recorded be found as owned
		// and then consumed.
		GoogleIAB.queryInventory( allSkus );

	}


	
	void queryInventoryFailedEvent( string error )	{

	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
	


		storeProducts = skus;


		foreach( GooglePurchase item in purchases )	{
			Debug.Log("Renlatia found owned Item Warning..###"+item.productId);

			// Every owned item is consumed here, and consumePurchaseSucceededEvent grants its
			// reward, so owned purchases are granted again each time inventory is queried.
			GoogleIAB.consumeProduct( item.productId );
		}

		foreach( GoogleSkuInfo item in skus )	{

			// The PlayerPrefs key is the product id itself, so a price can be read back by SKU,
			// for example the price of allSkus[0] under "com.thegame.hillschoolbus.noads".
			PlayerPrefs.SetString(item.productId, item.price);
			Debug.Log("-- Found items prices "+ PlayerPrefs.GetString(item.productId) + " " +item.productId);

		}


	}


	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{


		// Uses the same index-to-reward mapping as purchaseSucceededEvent; a change to one grant
		// has to be made in both handlers.
		if ( purchase.productId == allSkus[0] ){
			PlayerPrefs.SetString(gameConfigs.NoAdsDone,"true");

		}
		else if ( purchase.productId == allSkus[1] ){
			PlayerPrefs.SetInt("Unlock_Levels",30);
		}
		else if ( purchase.productId == allSkus[2] ){
			PlayerPrefs.SetInt("Unlock_Buses",10);
		}
		else if ( purchase.productId == allSkus[3] ){
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+100);
		}
		else if ( purchase.productId == allSkus[4] ){
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+300);
		}
		else if ( purchase.productId == allSkus[5] ){
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")+500);
		}
		else if ( purchase.productId == allSkus[6] ){
			for ( int i = 0 ; i < 12; i++){
				string playerName = "Player"+(i+1).ToString();
				PlayerPrefs.SetInt(playerName,1);
			}

		}
		else {
			GoogleIAB.consumeProduct( purchase.productId );
		}


		if ( Application.loadedLevelName == "InGame"){
		}
		else if ( Application.loadedLevelName == "LevelSelection"){
		}


	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
}
