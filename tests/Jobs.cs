/*
 * Drives the game's Level scene end to end by feeding text commands to Host.Command, then checks
 * HUD label text, the active scene name, counts of live objects by name and GameController's
 * static fields. The constructor resets the engine, restores the launch bank, score and stock,
 * empties the active transmitter list and starts the host, so no test inherits another's state.
 * Helpers wrap repeated sequences: buying and dropping a tower, and calling the carryall to end
 * the level. Because all this state is static and shared, the assembly attribute turns off
 * parallel test runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example's "Level" afresh, with the game's progress as at launch.</summary>
public class Jobs
{
    public Jobs()
    {
        Engine.Reset();
        GameController.bank = 100;
        GameController.levelScore = 0;
        // One slot per shop tier, Plus0 to Plus2, each starting with none owned.
        GameController.ownedTransmitters = new int[3];
        Transmitter.activeTransmitters.Clear();
        // The host starts only after every static is back at its launch value, so the HUD it
        // builds shows a bank of 100 and zero counts.
        Host.Start();
    }

    static string Run(params string[] lines)
    {
        // One writer gathers the output of every command in the call, so a later "show" returns
        // everything printed before it as well.
        var output = new StringWriter();
        foreach (string line in lines)
        {
            Host.Command(line, output);
        }
        return output.ToString();
    }

    static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Counts every live object with the exact name, so duplicates such as several monsters are
    /// seen, where GameObject.Find would return only one.
    /// </summary>
    static int Count(string name) => Engine.live.Count(g => g.name == name);

    static GameObject Placed(string x, string y)
    {
        // Plus0 spends 50 of the bank and adds one tier-0 tower; dragging shop entry 0 then puts
        // it on the field as Tower0.
        Run("click Plus0", $"drag 0 {x} {y}");
        return GameObject.Find("Tower0");
    }

    /// <summary>
    /// Pressing on the harvester at the origin starts the carryall's 8-second countdown; 6.5
    /// seconds is enough for the level to end (the carryall test reaches ProgressScene after 2.5 +
    /// 1.6 + 2 = 6.1 seconds).
    /// </summary>
    static void CallCarryall() => Run("mouse 0 0", "press", "release", "wait 6.5");

    [Fact]
    public void FuelGrowsEachPulseUpToCapacityAndShowsOnTheHud()
    {
        // After 2.1 seconds the score is 200; half a second later the fill bar reads 200 / 5000 =
        // 0.04.
        Assert.Equal("", Label("Storage"));
        string shown = Run("wait 2.1", "show");
        Assert.Equal(200, GameController.levelScore);
        Assert.Contains("Storage (-2, 5, 0) (1, 1, 1) \"200\"", shown);
        Assert.Contains("MaxStorage (0, 5, 0) (1, 1, 1) \"5000\"", shown);
        Assert.InRange(GameObject.Find("Fill").transform.localScale.x, 0.02f, 0.039f);
        Run("wait 0.5");
        Assert.Equal(0.04f, GameObject.Find("Fill").transform.localScale.x, 0.001f);
        // Starting 50 short of capacity, one more pulse is clamped to exactly 5000 instead of
        // overshooting.
        GameController.levelScore = 4950;
        Run("wait 2.1");
        Assert.Equal(5000, GameController.levelScore);
    }

    [Fact]
    public void HarvesterPulseCallsMonstersAndLeavesAWaveAndASound()
    {
        Vector3? heard = null;
        System.Action<Vector3> listen = target => heard = target;
        // The event is static, so the handler is removed right after the pulse to keep it out of
        // later tests.
        EventManager.BaseTransmitterCallingEvent += listen;
        Run("wait 1.1");
        EventManager.BaseTransmitterCallingEvent -= listen;
        Assert.Equal(new Vector3(0, 0, 0), heard);
        Assert.Equal(1, Count("HarvesterSound"));
        Run("wait 1");
        Assert.Equal(0, Count("HarvesterSound"));
        // The ring is just under 6 wide after 2.1 seconds, and the wave object is gone by 2.6.
        Assert.InRange(GameObject.Find("Ring").transform.localScale.x, 5.9f, 6f);
        Run("wait 0.5");
        Assert.Equal(0, Count("Wave"));
    }

    [Fact]
    public void SpawnerMakesMonstersThatHeadForTheLastTargetHeard()
    {
        Run("wait 3.1");
        Transform first = GameObject.Find("Monster").transform;
        Assert.Equal(12, first.position.x, 0.05f);
        // Raising the calling event by hand with a target above the first monster moves it toward
        // that target instead of the harvester; a second later its y is 0.5.
        EventManager.Instance.BaseTransmitterCalling(new Vector3(12, 5, 0));
        Run("wait 1");
        Assert.Equal(0.5f, first.position.y, 0.05f);
        Run("wait 8");
        // The count is three at 12 seconds and still three at 16.
        Assert.Equal(3, Count("Monster"));
        Run("wait 4");
        Assert.Equal(3, Count("Monster"));
    }

    [Fact]
    public void MonsterEatingTheHarvesterEndsTheLevelWithNoScore()
    {
        // At 25 seconds the harvester is still scoring; within the next second it is eaten, the
        // scene becomes ProgressScene and the level score is zeroed.
        Run("wait 25");
        Assert.True(GameController.levelScore > 0);
        Run("wait 1");
        Assert.Equal("ProgressScene", Scene);
        Assert.Equal(0, GameController.levelScore);
    }

    [Fact]
    public void CarriedHarvesterIsNeitherFuelledNorEaten()
    {
        Run("wait 3.1", "mouse 0 0", "press", "release", "wait 4.5");
        Transform harvester = GameObject.Find("Harvester").transform;
        Assert.Equal(GameObject.Find("Carryall").transform, harvester.parent);
        int score = GameController.levelScore;
        GameObject monster = GameObject.Find("Monster");
        // A monster put right on the carried harvester neither eats it nor stops it scoring
        // changes: score and both objects survive 1.2 seconds.
        monster.transform.position = harvester.position;
        Run("wait 1.2");
        Assert.Equal(score, GameController.levelScore);
        Assert.True(harvester && monster);
        // Destroying the carried harvester by hand does not switch the scene.
        Object.Destroy(harvester.gameObject);
        Run("wait 0.02");
        Assert.Equal("Level", Scene);
    }

    [Fact]
    public void ShopShowsTheTierAndBuysWhenTheBankCovers()
    {
        // Tier 0 shows frequency 3, radius 2, delay 1 and cost 50, with none owned.
        Assert.Equal("3 2 1 50 0", string.Join(" ", new[] { "Freq0", "Radius0", "Delay0", "Cost0", "Count0" }.Select(Label)));
        Run("click Plus0");
        Assert.Equal(50, GameController.bank);
        Assert.Equal("1", Label("Count0"));
    }

    [Fact]
    public void ShopRefusesWhatTheBankCannotCover()
    {
        // Tier 2 costs more than the bank of 100, so neither bank nor count changes.
        Run("click Plus2");
        Assert.Equal(100, GameController.bank);
        Assert.Equal("0", Label("Count2"));
    }

    [Fact]
    public void DraggedTowerFollowsThePointerAndDropsOnTheField()
    {
        Run("click Plus0");
        var entry = GameObject.Find("Shop0").GetComponent<TransmitterUI>();
        entry.OnBeginDrag(new PointerEventData());
        // The Vector3 converts to the Vector2 position; the tower follows each drag event and
        // stays where the drag ends, using up its stock.
        entry.OnDrag(new PointerEventData { position = new Vector3(4, 1, 0) });
        Assert.Equal((4f, 1f), (GameObject.Find("Tower0").transform.position.x, GameObject.Find("Tower0").transform.position.y));
        entry.OnEndDrag(new PointerEventData { position = new Vector3(-3, -2, 0) });
        Assert.Equal((-3f, -2f), (GameObject.Find("Tower0").transform.position.x, GameObject.Find("Tower0").transform.position.y));
        Assert.Equal(0, GameController.ownedTransmitters[0]);
    }

    [Fact]
    public void DragWithNoStockOrDroppedOverTheShopPlacesNothing()
    {
        // With no stock nothing is placed; with stock, a drop over the shop places nothing and
        // keeps the unit, as FinishLevel's [1, 0, 0] shows.
        Run("drag 0 -3 -2");
        Assert.Equal(0, Count("Tower0"));
        Run("click Plus0", "drag 0 ui");
        Assert.Equal(0, Count("Tower0"));
        // The active list holds no destroyed transmitters.
        Assert.All(Transmitter.activeTransmitters, t => Assert.True(t));
        GameController.Instance.FinishLevel();
        Assert.Equal(new[] { 1, 0, 0 }, GameController.ownedTransmitters);
    }

    [Fact]
    public void PlacedTowerPulsesAndGetsEaten()
    {
        // At x = 10 the tower sits close to the monsters' starting x of 12.
        GameObject tower = Placed("10", "0");
        Run("wait 1.8");
        Assert.Equal(new[] { "Wave" }, tower.GetComponent<Animator>().triggers);
        Assert.Equal(1, Count("Stomp"));
        Assert.Contains(Engine.live, g => g.name == "Wave" && g.transform.parent == tower.transform);
        Run("wait 1.2");
        GameObject monster = GameObject.Find("Monster");
        Run("wait 2.8");
        // Tower and monster are both destroyed, each leaving smoke, and the tower leaves the
        // active list.
        Assert.False(tower || monster);
        Assert.Equal(2, Count("Smoke"));
        Assert.Empty(Transmitter.activeTransmitters);
        Assert.False(GUIController.Instance.GetProgressBar.gameObject.activeSelf);
    }

    [Fact]
    public void TowerDroppedFromTheShopLuresAMonsterInRange()
    {
        Placed("11", "1.5");
        Run("wait 5.5");
        Assert.True(GameObject.Find("Monster").transform.position.y > 0.2f);
    }

    [Fact]
    public void HoldingATowerLiftsItAndReleasingDropsIt()
    {
        GameObject tower = Placed("-3", "-2");
        // Hovering a placed tower shows the Hand cursor; holding half a second fills the bar
        // halfway above the tower.
        Run("wait 1.5", "mouse -3 -2");
        Assert.Equal("Hand", Cursor.current.name);
        Run("press", "wait 0.5");
        ProgressBar bar = GUIController.Instance.GetProgressBar;
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(new Vector3(-3, -2, 0), bar.transform.position);
        Assert.Equal(0.5f, Engine.live.First(g => g.name == "Fill" && g.transform.parent == bar.transform).transform.localScale.x, 0.05f);
        // By 1.1 seconds of holding, the tower is lifted and follows the pointer with its collider
        // off and an outline shown.
        Run("wait 0.6", "mouse 2 -2");
        Assert.False(bar.gameObject.activeSelf);
        Assert.Equal(new Vector3(2, -2, 0), tower.transform.position);
        Assert.True(GameObject.Find("Outline").activeSelf);
        Assert.False(tower.GetComponent<CircleCollider2D>().enabled);
        int triggers = tower.GetComponent<Animator>().triggers.Count;
        // Releasing re-enables the collider, removes the outline and plays a second sound; the
        // tower pulses again afterwards.
        Run("release");
        Assert.True(tower.GetComponent<CircleCollider2D>().enabled);
        Assert.Null(GameObject.Find("Outline"));
        Assert.Equal(2, tower.GetComponent<AudioSource>().plays);
        Run("wait 1.1", "mouse 5 5");
        Assert.Equal(triggers + 1, tower.GetComponent<Animator>().triggers.Count);
        Assert.Equal("Pointer", Cursor.current.name);
    }

    [Fact]
    public void LettingGoEarlyResetsThePickUp()
    {
        GameObject tower = Placed("-3", "-2");
        // Letting go at 0.5 seconds discards progress, so a fresh 0.6-second hold is too short
        // although 0.5 + 0.6 would have reached 1.1.
        Run("wait 1.5", "mouse -3 -2", "press", "wait 0.5", "release");
        Assert.False(GUIController.Instance.GetProgressBar.gameObject.activeSelf);
        Run("press", "wait 0.6");
        Assert.False(tower.GetComponent<Transmitter>().IsBeingMoved);
    }

    [Fact]
    public void CarryallLiftsTheHarvesterAndEndsTheLevel()
    {
        Placed("-3", "-2");
        Run("mouse 0 0");
        Assert.Equal("Hand", Cursor.current.name);
        Run("press", "release");
        // Pressing the harvester shows the countdown at 8 just above it; after 2.5 seconds 5.5
        // remain, shown as 5.
        Assert.Equal("8", Label("PlaneTime"));
        Assert.Equal(new Vector3(0, 0.5f, 0), GameObject.Find("PlaneTime").transform.position);
        Run("wait 2.5");
        Assert.Equal("5", Label("PlaneTime"));
        Run("wait 1.6");
        Assert.Equal(GameObject.Find("Carryall").transform, GameObject.Find("Harvester").transform.parent);
        Run("wait 2");
        Assert.Equal("ProgressScene", Scene);
        // The tower still on the field counts back into stock when the level ends.
        Assert.Equal(new[] { 1, 0, 0 }, GameController.ownedTransmitters);
        Assert.Empty(Transmitter.activeTransmitters);
        Run("click Next", "wait 0.1");
        Assert.Equal("Level", Scene);
        // The next level starts the countdown again at 8 with a blank label.
        Assert.Equal(8, GameController.Instance.GetTimeToGrab);
        Assert.Equal("", Label("PlaneTime"));
    }

    [Fact]
    public void ProgressScreenSumsScoreBankAndTax()
    {
        Run("click Plus0", "wait 2");
        CallCarryall();
        int score = GameController.levelScore;
        Assert.True(score > 0);
        // SumUp lists score, bank 50, tax 100, a blank line and the total: for a score of 300 that
        // gives 300 + 50 - 100 = 250.
        Assert.Equal($"{score}\n50\n100\n\n{score - 50}\n", Label("SumUp"));
        Assert.Equal("50", Label("Bank"));
    }

    [Fact]
    public void NextLevelCarriesTheTotalAndKeepsTheStock()
    {
        Run("click Plus0");
        CallCarryall();
        // The total becomes the next level's bank, and bought stock carries over.
        int total = GameController.LevelEndSum;
        Run("click Next", "wait 0.1");
        Assert.Equal("Level", Scene);
        Assert.Equal((total, 0), (GameController.bank, GameController.levelScore));
        Assert.Equal("1", Label("Count0"));
    }

    [Fact]
    public void RestartZeroesBankScoreAndStock()
    {
        Run("click Plus0");
        CallCarryall();
        // Restart zeroes bank, score and every tier's stock.
        Run("click Restart", "wait 0.1");
        Assert.Equal("Level", Scene);
        Assert.Equal((0, 0), (GameController.bank, GameController.levelScore));
        Assert.Equal(new[] { 0, 0, 0 }, GameController.ownedTransmitters);
    }

    [Fact]
    public void HudShowsTaxAndDayAndMissionDataStoresTheDaysTax()
    {
        Assert.Equal(("100", "Day 1"), (Label("Tax"), Label("Day")));
        Assert.Equal((100, 1), (PlayerPrefs.GetInt("Tax"), PlayerPrefs.GetInt("Day")));
        ProgressBar bar = GUIController.Instance.GetProgressBar;
        // Destroying the progress bar makes the getter supply a new one.
        Object.DestroyImmediate(bar.gameObject);
        Assert.True(GUIController.Instance.GetProgressBar && GUIController.Instance.GetProgressBar != bar);
        GameController controller = GameController.Instance;
        // Day is changed before the level ends; starting the next level stores tax 100 and day 1
        // again, with the same single GameController.
        PlayerPrefs.SetInt("Day", 2);
        CallCarryall();
        Run("click Next", "wait 0.1");
        Assert.Equal(1, Engine.live.Count(g => g.GetComponent<GameController>()));
        Assert.Same(controller, GameController.Instance);
        Assert.Equal((100, 1), (PlayerPrefs.GetInt("Tax"), PlayerPrefs.GetInt("Day")));
    }

    [Fact]
    public void EventsReachSubscribersAndEmptyOnesAreSkipped()
    {
        // Raising events with no subscribers must not throw; afterwards each event reaches its
        // handler in call order, a Vector3 printing as "(1, 2, 0)".
        EventManager.Instance.Victory(5);
        EventManager.Instance.Defeat();
        string heard = "";
        System.Action calling = () => heard += "calling ", defeat = () => heard += "defeat";
        System.Action<Vector3> baseCalling = target => heard += target + " ";
        System.Action<int> victory = reward => heard += reward + " ";
        EventManager.TransmitterCallingEvent += calling;
        EventManager.BaseTransmitterCallingEvent += baseCalling;
        EventManager.VictoryEvent += victory;
        EventManager.DefeatEvent += defeat;
        EventManager.Instance.TransmitterCalling();
        EventManager.Instance.BaseTransmitterCalling(new Vector3(1, 2, 0));
        EventManager.Instance.Victory(7);
        EventManager.Instance.Defeat();
        EventManager.TransmitterCallingEvent -= calling;
        EventManager.BaseTransmitterCallingEvent -= baseCalling;
        EventManager.VictoryEvent -= victory;
        EventManager.DefeatEvent -= defeat;
        Assert.Equal("calling (1, 2, 0) 7 defeat", heard);
    }
}
