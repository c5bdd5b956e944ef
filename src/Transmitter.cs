/*
 * Implements a placeable tower. After placeDelay it starts a stomp loop that pulls monsters in
 * range and spawns a growing wave. Holding the mouse on it for pickUpDelay seconds lets the player
 * carry it and drop it elsewhere. The static activeTransmitters list holds each live tower and is
 * read by Monster for targeting, by GameController to return towers to stock, and by TransmitterUI
 * when a drop is cancelled. Monster contact destroys an uncarried tower along with the monster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Transmitter : MonoBehaviour {

    /// <summary>
    /// Static, so entries persist across scenes until they are removed here, by TransmitterUI or by
    /// GameController.FinishLevel.
    /// </summary>
    public static List<Transmitter> activeTransmitters = new List<Transmitter>();

    public GameObject wave, devouringMonster, smokeOnStomp, smokeOnDevour, stompSound;
    public SolidWave solidOutline;
    public Texture2D mousePointer, mouseHand;

    [SerializeField]
    float range;
    public float Range => range;

    [SerializeField]
    float frequency;
    public float Frequency => frequency;

    [SerializeField]
    float pickUpDelay;
    /// <summary>
    /// The pickup hold time also identifies the tier: GameController matches Delay 1, 2 and 3 to
    /// stock slots 0 to 2.
    /// </summary>
    public float Delay => pickUpDelay;

    [SerializeField]
    float placeDelay;

    [SerializeField]
    int cost;
    public int Cost => cost;

    public bool isBeingMoved = false;
    public bool IsBeingMoved => isBeingMoved;

    /// <summary>
    /// Set by OnMouseEnter and OnMouseExit; Update counts a hold only while the cursor is over this
    /// tower.
    /// </summary>
    bool mouseOver = false;

    /// <summary>
    /// Seconds the button has been held over this tower, counting toward pickUpDelay.
    /// </summary>
    float mouseCounter = 0f;

    public bool isTransmitting;
    /// <summary>
    /// True while TransmitterUI is dragging a freshly bought copy, which blocks the hold-to-pick-up
    /// path in Update.
    /// </summary>
    public bool isDraggedByUI;

    public bool IsTransmitting => isTransmitting;

    Animator anim;
    AudioSource pickUp;

    #region Methods
    void Place()
    {
        StartCoroutine(TransmitWaves());
        isTransmitting = true;
    }
    IEnumerator TransmitWaves()
    {
        while (true)
        {
            // Each cycle lasts 0.32 s plus frequency, so with frequency 2 a stomp happens every
            // 2.32 s.
            anim.SetTrigger("Wave");
            yield return new WaitForSeconds(.32f);
            // This event reaches every monster, and each one rescans all transmitters, so one
            // tower's stomp can send a monster to another tower.
            EventManager.Instance.TransmitterCalling();
            Instantiate(stompSound, transform.position, transform.rotation);
            MakeWave();
            yield return new WaitForSeconds(frequency);
            
        }
    }

    void MakeWave()
    {
        GameObject waveImpulse = Instantiate(wave, transform.position, transform.rotation);
        // Parented so the wave follows the tower and is destroyed with it.
        waveImpulse.transform.parent = transform;
        waveImpulse.GetComponent<Wave>().Range = range * 2;
    }
    #endregion

    #region UnityMethods
    private void Awake()
    {
        anim = GetComponent<Animator>();
        pickUp = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start () {

        // The outline gets the same size as the wave, twice the range that monsters measure
        // against.
        solidOutline.Range = range * 2;
        solidOutline.Hide();

        // Registered in Start, so a tower dragged from the shop is already in the list while it
        // still follows the pointer.
        activeTransmitters.Add(this);
        isBeingMoved = false;
        mouseOver = false;
        mouseCounter = 0f;
        isTransmitting = true;
        // The first stomp loop begins placeDelay seconds after creation; OnMouseUp schedules it
        // again after each drop.
        Invoke("Place", placeDelay);
    }
    private void OnMouseDrag()
    {
        if (isBeingMoved)
        {
            
            // The collider is off while the tower is carried, so monsters cannot hit it; OnMouseUp
            // turns it back on.
            if(GetComponent<CircleCollider2D>().enabled)
            {
                GetComponent<CircleCollider2D>().enabled = false;
            }
            // Screen coordinates are converted to world space, and z is set to 0, the field plane.
            transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            solidOutline.Show();
        }
    }

    private void OnMouseUp()
    {
        if (isBeingMoved)
        {
            isBeingMoved = false;
            
            GetComponent<CircleCollider2D>().enabled = true;
            // Stops any motion the Rigidbody2D has at the moment of release.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Instantiate(smokeOnStomp, transform.position, transform.rotation);
            // Stomping resumes only after placeDelay, the same wait as on first placement.
            Invoke("Place", placeDelay);
            solidOutline.Hide();
            pickUp.Play();
        }
    }
    private void OnMouseDown()
    {
        pickUp.Play();
    }
    #endregion
    #region mouse methods
    private void OnMouseEnter()
    {
        mouseOver = true;
        Cursor.SetCursor(mouseHand, Vector2.zero, CursorMode.Auto);
    }

    private void OnMouseExit()
    {
        mouseOver = false;
        Cursor.SetCursor(mousePointer, Vector2.zero, CursorMode.Auto);
    }
    #endregion

    private void Update()
    {
        if (Input.GetMouseButton(0) && mouseOver && !isBeingMoved && !isDraggedByUI)
        {
            GUIController.Instance.GetProgressBar.SetPosition(transform.position);
            GUIController.Instance.GetProgressBar.Show();
            // The fill is the held fraction: with pickUpDelay 2, holding for 1 s gives 0.5.
            GUIController.Instance.GetProgressBar.UpdateProgress(mouseCounter / pickUpDelay, 1);
            mouseCounter += Time.deltaTime;
            // Once the hold passes pickUpDelay, the tower becomes carried, and StopAllCoroutines
            // ends the stomp loop until it is placed again.
            if (mouseCounter > pickUpDelay)
            {
                isBeingMoved = true;
                Instantiate(smokeOnStomp, transform.position, transform.rotation);
                StopAllCoroutines();
                mouseCounter = 0;
                GUIController.Instance.GetProgressBar.Hide();
            }
        }
        // Letting go before the hold completes resets the count and hides the bar, so a pickup
        // needs one continuous hold.
        if(mouseCounter > 0 && Input.GetMouseButtonUp(0))
        {
            mouseCounter = 0;
            GUIController.Instance.GetProgressBar.Hide();
        }
    }

    #region Monsters
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A carried tower ignores monsters.
        if (collision.transform.tag == "Monster" && !isBeingMoved)
        {
            Instantiate(devouringMonster, transform.position, transform.rotation);
            Instantiate(smokeOnDevour, transform.position, transform.rotation);
            // The progress bar is shared, so it is hidden in case it was showing this tower's
            // countdown.
            GUIController.Instance.GetProgressBar.Hide();
            // Removed before destruction so that monsters and GameController stop seeing a
            // destroyed tower.
            activeTransmitters.Remove(this);
            Destroy(gameObject);
            Destroy(collision.gameObject);
        }
    }
    #endregion
}
