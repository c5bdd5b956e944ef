/*
 * Sets the stored tax for the current day: Awake seeds Tax and Day when they are missing, and
 * Start replaces Tax with taxes[Day - 1].
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionData : MonoBehaviour {

    public int[] taxes;

    private void Awake()
    {
        if (!PlayerPrefs.HasKey("Tax")){
            PlayerPrefs.SetInt("Tax", taxes[0]);
        }
        if (!PlayerPrefs.HasKey("Day"))
        {
            PlayerPrefs.SetInt("Day", 1);
        }
    }

    
    // Use this for initialization
    void Start () {
        // Day 2 picks taxes[1]; Day must lie between 1 and taxes.Length.
        PlayerPrefs.SetInt("Tax", taxes[PlayerPrefs.GetInt("Day") - 1]);
	}
}
