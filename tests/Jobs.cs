using System.IO;
using UnityEngine;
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
        GameController.ownedTransmittters = new int[3];
        Transmitter.activeTransmitters.Clear();
        Host.Start();
    }

    static string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines)
        {
            Host.Command(line, output);
        }
        return output.ToString();
    }

    [Fact]
    public void EventsReachSubscribersAndEmptyOnesAreSkipped()
    {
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
