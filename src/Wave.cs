/*
 * Animated wave ring: Start shrinks the child to zero scale, a coroutine eases it toward the size
 * set through Range, and the object destroys itself after destroyAfter seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Wave : MonoBehaviour {

    public GameObject waveComponent;
    float range;
    public float Range
    {
        set
        {
            range = value;
        }
    }

    IEnumerator EmitWave()
    {
        while (true)
        {
            // Each frame closes 10% of the remaining gap, so with range 4 the scale goes 0, 0.4,
            // 0.76, 1.08.
            waveComponent.transform.localScale = Vector3.Lerp(waveComponent.transform.localScale, new Vector3(range, range, 0), 0.1f);
            yield return new WaitForEndOfFrame();
        }
    }

    private void Start()
    {
        waveComponent.transform.localScale = Vector3.zero;
        StartCoroutine(EmitWave());
        Invoke("Destr", destroyAfter);
    }
    [SerializeField]
    private float destroyAfter;
    public bool isShown = false;

    public void Destr()
    {
        Destroy(gameObject);
    }
}
