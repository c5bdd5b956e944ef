/*
 * Shows the carryall countdown above the harvester. The label is placed once at Start and is blank
 * when no countdown runs.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlaneTimeLabel : MonoBehaviour
{
    Text timeLabel;
    void Start()
    {
        timeLabel = GetComponent<Text>();
        transform.position = Camera.main.WorldToScreenPoint(FindObjectOfType<Harvester>().transform.position + Vector3.up * 0.5f);
    }
    void Update()
    {
        // The #### format drops zero digits, so 4.7 shows as 5 and values under 0.5 show nothing.
        if(GameController.Instance.GetTimeToGrab > 0 && GameController.Instance.IsHarvesterCalling)
            timeLabel.text = GameController.Instance.GetTimeToGrab.ToString("####");
        else
            timeLabel.text = string.Empty;
    }
}
