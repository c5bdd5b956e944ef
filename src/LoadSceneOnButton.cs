/*
 * Loads the scene whose name a UI button passes to MoveToScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LoadSceneOnButton : MonoBehaviour {
    
    public void MoveToScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
