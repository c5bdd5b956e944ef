/*
 * Rebuilds the level summary every frame: score, bank and tax, a blank line, then LevelEndSum.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
public class SumUpLabelList : MonoBehaviour {
    Text sumUpLabel;
    void Start () {
        sumUpLabel = GetComponent<Text>();
	}
	void Update () {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(GameController.levelScore.ToString());
        builder.AppendLine(GameController.bank.ToString());
        builder.AppendLine(GameController.imperatortax.ToString());
        builder.AppendLine();
        // Score 300, bank 100 and tax 100 give 300 here.
        builder.AppendLine(GameController.LevelEndSum.ToString());
        sumUpLabel.text = builder.ToString();
    }
}
