/*
 * On click, resets bank, score and transmitter stock to a new game through
 * GameController.NewGameValues.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class OnRestartProgress : MonoBehaviour {
    Button btn;
    // Use this for initialization
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(ResetLevel);
    }

    void ResetLevel()
    {
        GameController.NewGameValues();
    }
}
