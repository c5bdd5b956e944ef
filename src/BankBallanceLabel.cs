/*
 * Shows the static GameController.bank in this object's Text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class BankBallanceLabel : MonoBehaviour {
    Text balanceLabel;
    void Start () {
        balanceLabel = GetComponent<Text>();
	}
	void Update () {
        balanceLabel.text = GameController.bank.ToString();
	}
}
