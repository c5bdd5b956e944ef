/*
 * Shows the harvester's fuel capacity once at Start, after Harvester has set it in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
public class MaxStorageLabel : MonoBehaviour
{
    Text maxStorageLabel;
    void Start()
    {
        maxStorageLabel = GetComponent<Text>();
        maxStorageLabel.text = GameController.maxStorage.ToString();
    }
}
