using UnityEngine;
using UnityEngine.UI;
public class StorageLabel : MonoBehaviour {
    Text balanceLabel;
    void Start () {
        balanceLabel = GetComponent<Text>();
	}
	void Update () {
        // "####" renders zero as an empty string.
        balanceLabel.text = GameController.levelScore.ToString("####");
	}
}
