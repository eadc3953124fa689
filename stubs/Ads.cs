// Stand-in for the ad network: no network; it records and prints each ad asked for.
using System.Collections.Generic;
using UnityEngine;

public class Ads
{
	public static List<string> shown = new List<string>();

	public static void show(int page, int action)
	{
		string ad = "page " + page + " action " + action;
		shown.Add(ad);
		Debug.Log("Ad shown: " + ad);
	}
}
