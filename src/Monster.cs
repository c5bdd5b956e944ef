/*
 * Moves each monster straight toward a target point that transmitter and harvester events keep
 * replacing. A harvester pulse always retargets it to the harvester. A transmitter stomp retargets
 * it only when some transmitter has it in range.
 */
using UnityEngine;

public class Monster : MonoBehaviour {

    private Rigidbody2D monsterRigidbody;
    [SerializeField]
    private float speed;

    private Vector3 target;

    #region Events
    private void Awake()
    {
        // The events are static, so a monster stays subscribed until OnDestroy removes its
        // handlers.
        EventManager.TransmitterCallingEvent += ReceiveTransmitterSignal;
        EventManager.BaseTransmitterCallingEvent += ReceiveBaseTransmitterSignal;
    }

    private void OnDestroy()
    {
        EventManager.TransmitterCallingEvent -= ReceiveTransmitterSignal;
        EventManager.BaseTransmitterCallingEvent -= ReceiveBaseTransmitterSignal;
    }

    void ReceiveTransmitterSignal()
    {
        // Scans the whole shared list on any transmitter's stomp. The first qualifying transmitter
        // in list order wins, not the nearest one or the one that stomped. If none qualifies, the
        // target is kept.
        for (int i = 0; i < Transmitter.activeTransmitters.Count ; i++)
        {
            if(Vector3.Distance(transform.position, Transmitter.activeTransmitters[i].transform.position) < Transmitter.activeTransmitters[i].Range 
                && !Transmitter.activeTransmitters[i].IsBeingMoved 
                && Transmitter.activeTransmitters[i].isTransmitting)
            {
                target = Transmitter.activeTransmitters[i].transform.position;
                break;
            }
        }
    }

    void ReceiveBaseTransmitterSignal(Vector3 target)
    {
        this.target = target;
       
    }
    #endregion
    void Start ()
    {
        monsterRigidbody = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // Until a signal arrives, target is the zero vector, so the monster heads for the world
        // origin. At the target the direction normalizes to zero and it stops. Speed 2 with 0.02 s
        // steps moves it 0.04 units per step.
        Vector3 targetDir = (target - transform.position).normalized;
        monsterRigidbody.MovePosition(transform.position + targetDir * speed * Time.fixedDeltaTime);
    }

  
}
