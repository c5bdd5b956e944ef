/*
 * Drives the base unit. After an initial delay it pulses forever, pulling every monster toward its
 * position and spawning a wave. On a fixed timer it adds fuel to the shared level score, up to its
 * capacity. Clicking it starts the carryall countdown in GameController. A monster that touches it
 * while it is not parented to the carryall destroys both and wipes the score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Harvester : MonoBehaviour {

    [Header("Waves")]
    public GameObject wave, devouringMonster, smokeDevour, harvesterSound;
    public Texture2D mousePointer, mouseHand;
    [SerializeField]
    private float waveRange, waveFrequency, delay;

    public float WaveRange => waveRange;

    float timeSinceLastPulse = 0;
    [SerializeField] [Header("Fuel")]
    int fuelPerPulse = 100;
    [SerializeField]
    float fuelFreqInSeconds = 1f;
    [SerializeField] 
    int maxFuelCapacity = 5000;

    IEnumerator TransmitWaves()
    {
        yield return new WaitForSeconds(delay);
        while (true)
        {
            EventManager.Instance.BaseTransmitterCalling(transform.position);
            Instantiate(harvesterSound, transform.position, transform.rotation);
            GameObject waveImpulse = Instantiate(wave, transform.position, transform.rotation);
            // The wave is scaled to waveRange*2, a diameter for a radius of waveRange; this setter
            // runs before the wave's Start.
            waveImpulse.GetComponent<Wave>().Range = waveRange*2;

            yield return new WaitForSeconds(waveFrequency);

        }
    }
    private void Awake()
    {

        // Set in Awake so that labels and bars reading maxStorage in their Start see this
        // harvester's capacity.
        GameController.maxStorage = maxFuelCapacity;
    }
    // Use this for initialization
    void Start () {
        StartCoroutine(TransmitWaves());
    }

    void CallForCarryall()
    {
        GameController.Instance.StartCounting();
    }

    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Each click restarts the countdown from zero.
            CallForCarryall();
            
        }
    }
    
    private void FixedUpdate()
    {
        // Time builds up only while it is under the interval. The first step that pushes it past
        // fuelFreqInSeconds pays out and resets it to 0, so with the 1 second default and 0.02 s
        // steps a payout comes about every 50 steps.
        if(timeSinceLastPulse < fuelFreqInSeconds)
        {
            timeSinceLastPulse += Time.fixedDeltaTime;
        }
        if(timeSinceLastPulse > fuelFreqInSeconds)
        {
            GetFuelIfPossible();
            timeSinceLastPulse = 0;
        }
    }
    
    void GetFuelIfPossible()
    {
        // No fuel is added while the carryall holds it. The total is capped, so 4950 plus 100 with
        // the 5000 default gives 5000.
        if(!GameController.Instance.isHarversterGrabbed)
            GameController.levelScore = Mathf.Min(maxFuelCapacity, GameController.levelScore + fuelPerPulse);
    }
    #region mouse methods
    private void OnMouseEnter()
    {
        Cursor.SetCursor(mouseHand, Vector2.zero, CursorMode.Auto);
    }

    private void OnMouseExit()
    {
        Cursor.SetCursor(mousePointer, Vector2.zero, CursorMode.Auto);
    }
    #endregion
    #region Monsters
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Monster"
            && transform.parent == null)
        {
            Instantiate(devouringMonster, transform.position, transform.rotation);
            Instantiate(smokeDevour, transform.position, transform.rotation);
            Destroy(collision.gameObject);
            Destroy(gameObject);
            // An eaten harvester loses all fuel gathered this level.
            GameController.levelScore = 0;
        }
    }
    #endregion

    private void OnDestroy()
    {
        // Being eaten ends the level; a carried harvester goes with the level that FlewAway already ended.
        if (transform.parent == null)
            GameController.Instance.FinishLevel();
    }
}
