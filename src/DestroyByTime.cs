/*
 * Destroys its GameObject a serialized number of seconds after Start.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    [SerializeField]
    private float time;
    void Start ()
    {
        Destroy(gameObject, time);
	}
}
