/*
 * Shows the current level score each frame; the #### format renders a score of 0 as empty.
 */
using UnityEngine;
using UnityEngine.UI;
public class StorageLabel : MonoBehaviour {
    Text storageLabel;
    void Start () {
        storageLabel = GetComponent<Text>();
	}
	void Update () {
        storageLabel.text = GameController.levelScore.ToString("####");
	}
}
