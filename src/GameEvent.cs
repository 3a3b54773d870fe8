using System;

public enum GameEventTypes { Upgrade, Wave }

/// <summary>
/// An event an event system matches against the events it listens for.
/// </summary>
[System.Serializable]
public abstract class GameEvent {
    public abstract GameEventTypes Type { get; }

    protected abstract bool EqualsTo(GameEvent aGameEvent);

    /// <summary>
    /// True only when the types agree and this event's EqualsTo accepts the other one.
    /// </summary>
    public bool Matches(GameEvent aGameEvent) {
        return aGameEvent != null && Type == aGameEvent.Type && EqualsTo(aGameEvent);
    }

    public override string ToString() {
        return string.Format("Type={0}", Type);
    }
}
