using UnityEngine;

public class Menu : MonoBehaviour {

	// The main menu's page to open: 1 from home, 2 after a level.
	public static int menuNumber;
}
