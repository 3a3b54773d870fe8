/*
 * Defines two serializable game event kinds, upgrades and wave state changes, each reporting a
 * fixed event type, appending its fields to the base text and deciding equality through an
 * EqualsTo override. Upgrade events match on action type alone; wave events match on state and,
 * unless this event accepts any number, on wave number.
 */
using System;
using UnityEngine;
using Random = System.Random;

[System.Serializable]
public class UpgradeEvent : GameEvent {
    public override GameEventTypes Type {
        get { return GameEventTypes.Upgrade; }
    }

    public enum ActionTypes { SkillUpgrade, TowerUpgrade }

    public ActionTypes actionType;

    public UpgradeEvent()
        : base() {
        actionType = ActionTypes.SkillUpgrade;
    }

    public UpgradeEvent(ActionTypes anActionType)
        : base() {
        actionType = anActionType;
    }

    public override string ToString() {
        return base.ToString()
               + string.Format(" Action={0}", actionType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent) {
        UpgradeEvent e = aGameEvent as UpgradeEvent;

        if (e == null) {
            return false;
        }

        return actionType == e.actionType;
    }
}

[System.Serializable]
public class WaveEvent : GameEvent {
    public override GameEventTypes Type {
        get { return GameEventTypes.Wave; }
    }

    public enum StateTypes { BeginSpawning, Defeated, WaveFinishedSpawning }

    public StateTypes stateType;

    // Wave number
    public bool anyNumber;
    public int number;

    /// <summary>
    /// Because anyNumber is off, the parameterless form matches only wave 0 in the BeginSpawning
    /// state.
    /// </summary>
    public WaveEvent()
        : base() {
        stateType = StateTypes.BeginSpawning;
        anyNumber = false;
        number = 0;
    }

    /// <summary>
    /// With anyNumber set, number is ignored and this event matches the given state for every wave
    /// number.
    /// </summary>
    public WaveEvent(StateTypes aStateType)
        : base() {
        stateType = aStateType;
        anyNumber = true;
        number = 0;
    }

    public WaveEvent(StateTypes aStateType, int aNumber)
        : base() {
        stateType = aStateType;
        anyNumber = false;
        number = aNumber;
    }

    public override string ToString() {
        return !anyNumber ?
                       string.Format("{0} State={1} Number={2}",
                                     base.ToString(), stateType, number)
                       : string.Format("{0} State={1}",
                                     base.ToString(), stateType);
    }

    protected override bool EqualsTo(GameEvent aGameEvent) {
        WaveEvent e = aGameEvent as WaveEvent;

        // Only this event's wildcard counts: WaveEvent(Defeated) equals WaveEvent(Defeated, 3),
        // but the reverse compares 3 with 0 and fails.
        return e != null
               && stateType == e.stateType
            && ((!anyNumber && number == e.number)
                || anyNumber);
    }
}
