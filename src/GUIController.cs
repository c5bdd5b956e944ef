/*
 * Owns the one progress bar that transmitters share for their pickup countdown. It creates the bar
 * as a child of this object and fills the tax and day labels at start.
 */
using UnityEngine;
using UnityEngine.UI;
public class GUIController : Singleton<GUIController> {

    [SerializeField]
    ProgressBar progressBarPrefab;

    [SerializeField]
    Text taxText;
    [SerializeField]
    Text dayText;

    ProgressBar progressBar;

    void Start () {
        InitProgressbar();
        taxText.text = "" + GameController.imperatortax;
        dayText.text = "Day 1";
	}

	void InitProgressbar()
    {
        progressBar = Instantiate(progressBarPrefab);
        progressBar.transform.SetParent(transform);
    }

    public ProgressBar GetProgressBar
    {
        get
        {
            // Also rebuilds the bar when it is read before Start or after it was destroyed, since
            // a destroyed Unity object compares equal to null.
            if(progressBar == null)
            {
                InitProgressbar();
            }
            return progressBar;
        }
    }
}
