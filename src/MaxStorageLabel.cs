using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Read once at Start, so it must run after Harvester.Awake sets maxStorage.
/// </summary>
public class MaxStorageLabel : MonoBehaviour
{
    Text balanceLabel;
    void Start()
    {
        balanceLabel = GetComponent<Text>();
        balanceLabel.text = GameController.maxStorage.ToString();
    }
}
