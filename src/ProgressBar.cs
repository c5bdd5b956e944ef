using UnityEngine;

/// <summary>
/// A bar whose fill child is scaled along x, from 0 (empty) to 1 (full).
/// </summary>
public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    Transform fill;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the fill toward progress by the fraction speed of the gap; speed 1 sets it at once.
    /// </summary>
    public void UpdateProgress(float progress, float speed)
    {
        float value = Mathf.Lerp(fill.localScale.x, progress, speed);
        fill.localScale = new Vector3(value, 1, 1);
    }

    public void SetPosition(Vector3 worldPosition)
    {
        transform.position = Camera.main.WorldToScreenPoint(worldPosition);
    }
}
