/*
 * Flies the carryall that lifts the harvester: its animation starts once the pickup countdown
 * drops below five seconds, Grab parents the harvester to it and stops fuel gathering, and
 * FlewAway ends the level.
 */
using UnityEngine;

public class Carryall : MonoBehaviour {
    Animation anim;
    private bool IsFlying => anim.isPlaying;
	void Start () {
        anim = GetComponent<Animation>();
        anim.Stop();
	}
    public void FlewAway()
    {
        anim.Stop();
        GameController.Instance.FinishLevel();
        // Destroys only this component, not the carryall object.
        Destroy(this);
    }
    public void Grab()
    {
        Harvester harvester = FindObjectOfType<Harvester>();
        harvester.transform.SetParent(transform);
        GameController.Instance.isHarversterGrabbed = true;
    }
	// Update is called once per frame
	void Update () {
        // Before counting starts, GetTimeToGrab equals timeToFinish, so with the default of 5 the
        // animation starts on the first counted step.
        if(GameController.Instance.GetTimeToGrab < 5 && !IsFlying)
        {
            anim.Play();
        }
	}
}
