// Stand-in for the ad network: no network; it records and prints each ad asked for.
using System.Collections.Generic;
using UnityEngine;

public class Ads
{
	public static List<string> shown = new List<string>();

	public static void show(int page, int action)
	{
		shown.Add("page " + page + " action " + action);
		Debug.Log("Ad shown: page " + page + " action " + action);
	}
}
