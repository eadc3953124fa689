/*
 * Runs a trigger-driven signal. On start the four green lights are on and the colliders object is
 * hidden. When an object tagged "Player" enters, the red lights and colliders turn on and the
 * greens go off. Five seconds later the greens return and every object in disableAll is
 * deactivated.
 */
using UnityEngine;

public class SignalOn : MonoBehaviour
{
    public GameObject[] disableAll;  
    public GameObject redLight_1;
    public GameObject redLight_2;
    public GameObject greenLight_1;
    public GameObject greenLight_2;
    public GameObject greenLight_3;
    public GameObject greenLight_4;
    public GameObject colliders;
    private void Start()
    {
        GreenLightsOn();
        colliders.gameObject.SetActive(false);
    }
    private void Update()
    {
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            redLight_1.gameObject.SetActive(true);
            redLight_2.gameObject.SetActive(true);
            greenLight_1.gameObject.SetActive(false);
            greenLight_2.gameObject.SetActive(false);
            greenLight_3.gameObject.SetActive(false);
            greenLight_4.gameObject.SetActive(false);
            colliders.gameObject.SetActive(true);
            // Both calls are scheduled by method name with the same 5-second delay, so each entry
            // by the player schedules another pair.
            Invoke("GreenLightsOn", 5f);
            Invoke("DisableAllObjects", 5f);
        }
    } 

    private void GreenLightsOn()
    {
        redLight_1.gameObject.SetActive(false);
        redLight_2.gameObject.SetActive(false);
        greenLight_1.gameObject.SetActive(true);
        greenLight_2.gameObject.SetActive(true);
        greenLight_3.gameObject.SetActive(true);
        greenLight_4.gameObject.SetActive(true);
    }

    private void DisableAllObjects()
    {
        // Nothing in this class reactivates these objects afterwards.
        for (int i = 0; i < disableAll.Length; i++)
        {
            disableAll[i].gameObject.SetActive(false);
        }
    }

}
