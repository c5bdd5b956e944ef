/*
 * Buying spends bank money to raise the tier's stock. Dragging from the entry creates a new
 * Transmitter that follows the pointer and is placed on release. Stock is spent only when the drop
 * lands outside the UI; a drop over a Canvas element destroys the copy and leaves stock unchanged.
 * Each drag handler returns early when stock is zero, so with no stock nothing is created or
 * moved.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Shop entry and drag source for one tower tier; transmitterLevel indexes ownedTransmitters.
/// </summary>
public class TransmitterUI : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    [Range(0, 2)]
    [SerializeField]
    private int transmitterLevel;
    [SerializeField]
    private Transmitter transmitterPrefab;

    [SerializeField]
    private Text freq;
    [SerializeField]
    private Text radius;
    [SerializeField]
    private Text delay;
    [SerializeField]
    private Text cost;
    [SerializeField]
    private Text count;
    [SerializeField]
    private Button plusButton;

    Transmitter trans;
    void Start()
    {
        plusButton.onClick.AddListener(AddOwnedTransmitter);

        // Labels come from the prefab's serialized values. The count is refreshed in Update
        // because buying and placing change it.
        freq.text = transmitterPrefab.Frequency.ToString();
        radius.text = transmitterPrefab.Range.ToString();
        delay.text = transmitterPrefab.Delay.ToString();
        cost.text = transmitterPrefab.Cost.ToString();
        count.text = GameController.ownedTransmitters[transmitterLevel].ToString();
    }

    void AddOwnedTransmitter()
    {
        // Buys only when the bank covers the cost: bank 100 and cost 100 leave 0 and add one; a
        // cost of 150 does nothing.
        if((GameController.bank-transmitterPrefab.Cost)>=0)
        {
            GameController.bank -= transmitterPrefab.Cost;
            GameController.ownedTransmitters[transmitterLevel] += 1;
        }
    }
    void Update()
    {
        count.text = GameController.ownedTransmitters[transmitterLevel].ToString();
    }

	#region IBeginDragHandler, IDragHandler, IEndDragHandler implementation

	public void OnBeginDrag (PointerEventData eventData)
	{
	    if(GameController.ownedTransmitters[transmitterLevel]<=0 )
	    {
	        return;
	    }
        trans = Instantiate(transmitterPrefab);
        // Blocks the tower's own hold-to-pick-up logic while the shop drag controls it.
        trans.isDraggedByUI = true;
        
	}

	public void OnDrag (PointerEventData eventData)
	{

        if(GameController.ownedTransmitters[transmitterLevel]<=0)
        {
            return;
        }
        trans.transform.position = Camera.main.ScreenToWorldPoint(eventData.position);

        // ScreenToWorldPoint keeps the camera's z, so z is forced to 0, the field's plane, where
        // monsters measure their distance to it.
        trans.transform.position = new Vector3(trans.transform.position.x,trans.transform.position.y,0);
        
	    
	}

	public void OnEndDrag (PointerEventData eventData)
	{
        if(GameController.ownedTransmitters[transmitterLevel]<=0)
        {
            return;
        }

        if(eventData.pointerCurrentRaycast.gameObject!=null){
	        if(eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<Canvas>()){
	            // The copy may already be registered by its Start, so it is taken out of the list
	            // before it is destroyed.
	            Transmitter.activeTransmitters.Remove(trans);
	            DestroyImmediate(trans.gameObject);
	            return;
	        }
	    }

        // For example, a stock of 2 becomes 1 once the tower lands on the field.
        GameController.ownedTransmitters[transmitterLevel] -= 1;
	    trans.transform.position = Camera.main.ScreenToWorldPoint(eventData.position);
        trans.transform.position = new Vector3(trans.transform.position.x,trans.transform.position.y,0);
	    
	    // Clearing the flag hands the tower over to its own pickup and drag handling.
	    trans.isDraggedByUI = false;
        Debug.Log("OnEndDrag");
	}

	#endregion
}
