/*
 * When its button is clicked, commits the level result to the bank by calling
 * GameController.PrepareNextLevel.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class OnNextLevel : MonoBehaviour {
    Button btn;
	// Use this for initialization
	void Start ()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(NextLevel);
	}
	
    void NextLevel()
    {
        GameController.PrepareNextLevel();
    }
}
