using UnityEngine;
using UnityEngine.UI;

public class Sounds : MonoBehaviour
{
    /// <summary>
    /// If more than one instance exists, the last one to run Start wins.
    /// </summary>
    public static Sounds soundsNew;
    public GameObject button, cityTraffic, fail, menuBG, playBG, LevelComplete, busHorn, kidsScream, wiper, indicator;
    public GameObject parking, trainPass, kidsScream2;

    // Use this for initialization
    private void Start()
    {
        // The static reference is only assigned in Start. Code that reads soundsNew before the
        // first frame would still find it null.
        soundsNew = this;
       
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
