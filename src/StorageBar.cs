using UnityEngine;

public class StorageBar : ProgressBar {
	void Start ()
    {
        Show();
        UpdateProgress(0,1);
    }
	// Update is called once per frame
	void Update () {
        // Score over capacity, e.g. 2500/5000 gives 0.5; a zero maxStorage gives a non-finite
        // ratio.
        UpdateProgress((float)GameController.levelScore / GameController.maxStorage, 0.1f);
	}
}
