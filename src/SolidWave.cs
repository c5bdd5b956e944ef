/*
 * Static range outline: the Range setter stores a size that Update applies to the child's scale
 * each frame, and Show and Hide toggle that child.
 */
using UnityEngine;

public class SolidWave : MonoBehaviour {

    public GameObject waveComponent;
    float range;
    public float Range
    {
        set
        {
            range = value;
        }
    }
    private void Update()
    {
        waveComponent.transform.localScale = new Vector3(range, range, 0);
    }

    public void Show()
    {
        waveComponent.gameObject.SetActive(true);
    }

    public void Hide()
    {
        waveComponent.gameObject.SetActive(false);
    }
}
