/*
 * Hub of static events: each instance method raises one event and skips the call when nothing has
 * subscribed. Harvester raises BaseTransmitterCalling with its position, and Transmitter raises
 * TransmitterCalling on each stomp. Monster subscribes to both to choose its target.
 */
using System;
using UnityEngine;

public class EventManager : Singleton<EventManager>
{
    public static event Action TransmitterCallingEvent;
    public static event Action<Vector3> BaseTransmitterCallingEvent;
    public static event Action<int> VictoryEvent;
    public static event Action DefeatEvent;

    public void TransmitterCalling()
    {
        if(TransmitterCallingEvent != null)
        {
            TransmitterCallingEvent();
        }
    }
    public void BaseTransmitterCalling(Vector3 target)
    {
        if (BaseTransmitterCallingEvent != null)
        {
            BaseTransmitterCallingEvent(target);
        }
    }
    public void Victory(int reward)
    {
        if (VictoryEvent != null)
        {
            VictoryEvent(reward);
        }
    }
    public void Defeat()
    {
        if (DefeatEvent != null)
        {
            DefeatEvent();
        }
    }
}
