/*
 * Spawns monsters at its own position: after delay seconds it creates spawnCount of them, waiting
 * a random time between min and max after each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSpawner : MonoBehaviour {

    public GameObject monster;
    [SerializeField]
    private float delay, min, max, spawnCount;

    IEnumerator SpawnMonsters()
    {
        yield return new WaitForSeconds(delay);
        int i = 0;
        // spawnCount is a float, so 3.5 gives four spawns, with i going from 0 to 3.
        while (i < spawnCount){
            Instantiate(monster, transform.position, transform.rotation);
            yield return new WaitForSeconds(Random.Range(min, max));
            i ++;
        }
    }
    // Use this for initialization
    void Start ()
    {
        StartCoroutine(SpawnMonsters());
    }
}
