/*
 * Keeps game-wide state: static money, score, tax and per-tier transmitter stock that outlive
 * scene loads, plus the harvester's pickup countdown. Harvester starts the countdown with
 * StartCounting, FixedUpdate advances callingTime, and Carryall and PlaneTimeLabel read
 * GetTimeToGrab. FinishLevel returns placed transmitters to stock and loads the progress scene,
 * where PrepareNextLevel or NewGameValues set up the next run.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class GameController : Singleton<GameController> {

    public bool isHarversterGrabbed = false;

    public static int levelScore = 0;
    public static int bank = 100;
    public static int maxStorage = 0;
    public static int imperatortax = 100;

    public static int[] ownedTransmitters = new int[3];

    float callingTime = 0;
    
    [SerializeField]
    float timeToFinish = 5f;

    bool isCalling;

    /// <summary>
    /// Seconds left before pickup; for example, timeToFinish 5 and callingTime 3.2 give 1.8.
    /// </summary>
    public float GetTimeToGrab => timeToFinish - callingTime;

    public bool IsHarvesterCalling => isCalling;

    /// <summary>
    /// Money carried into the next level: levelScore 300, bank 100 and imperatortax 100 give 300.
    /// </summary>
    public static int LevelEndSum => (levelScore + bank - imperatortax);
    #region UnityMethods
    private void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(this);
        // Clears every stored PlayerPref whenever this controller wakes, so saved Tax and Day do
        // not carry over from an earlier session.
        PlayerPrefs.DeleteAll();
    }

    public void OnLevelWasLoaded(int level)
    {
        ResetValues();
    }
    #endregion
    void ResetValues()
    {
        callingTime = 0;
    }

    public void FinishLevel()
    {
        isCalling = false;

        int[] tierDelays = { 1, 2, 3 };

        // Tier index i matches transmitters whose pickup delay is i+1 seconds, so two placed
        // towers with Delay 2 add 2 to ownedTransmitters[1]. A Delay other than 1, 2 or 3 is not
        // counted back.
        for (int i = 0; i < ownedTransmitters.Length; i++)
        {
            int tierDelay = tierDelays[i];
            
            ownedTransmitters[i] += Transmitter.activeTransmitters.Count(x => x.Delay == tierDelay);

        }
        // The list is static and outlives the scene load, so it is emptied here before the scene's
        // transmitters go away.
        Transmitter.activeTransmitters.Clear();

        isHarversterGrabbed = false;
        SceneManager.LoadScene("ProgressScene");
    }

    public void StartCounting()
    {
        callingTime = 0;
        isCalling = true;
    }

    private void FixedUpdate()
    {
        if(isCalling && callingTime < timeToFinish)
        {
            // Stops advancing at the first step that reaches timeToFinish, so callingTime can
            // overshoot by up to one fixed step.
            callingTime += Time.fixedDeltaTime;
        }
        if(timeToFinish < 0 && isCalling)
        {
            isCalling = false;
            callingTime = 0;
        }
    }

    public static void PrepareNextLevel()
    {
        bank = LevelEndSum;
        levelScore = 0;
    }

    public static void NewGameValues()
    {
        // A new game starts from an empty bank, not the field's initial 100.
        bank = 0;
        levelScore = 0;
        ownedTransmitters = new int[3];
    }
}
