using System;

namespace Dravotec.AV_Origin {
/// <summary>
/// These are the priority values that get passed to <see cref="GameBehaviour.SubscribeGameplayStartedEvent(OnGameStateStarted, GameStartPriority)"/>
/// Lower values mean that the subscriber will get called first.
/// e.g. To control which order 2 different subscribers get called, just give the one you want called before a lower priority.
/// 
/// It's recommended that you use these priority values rather than a raw int.
/// </summary>
public static class GameStartPriorities
{
    /// <summary>
    /// A value that represents the 'normal' priority. Most subscribers should use this one.
    /// </summary>
    public static GameStartPriority defaultPriority = 1000;

    /// <summary>
    /// This makes the subscriber get called after default subscribers, and is used to set up debug UI
    /// </summary>
    public static GameStartPriority gameDebugModePriority = 2000;

    /// <summary>
    /// This makes the subscriber get called after debug and default subscribers, and is intended for interactables.
    /// You need this value if you want your interactable to register itself with the game state before the player controller gets set up.
    /// </summary>
    public static GameStartPriority interactablesPriority = 3000;

    /// <summary>
    /// For interactables that need to finish their registration just before the player controller starts
    /// </summary>
    public static GameStartPriority lateInteractablesPriority = 3100;

    /// <summary>
    /// This makes the subscriber called after all others, and is intended for tutorial setup.
    /// </summary>
    public static GameStartPriority tutorialsPriority = 9000;

    //To add further priority levels, give them a value that is higher than interactablesPriority but lower than tutorialsPriority.
}

/// <summary>
/// This just wraps an int. It has been added because otherwise a field already exists with the name "Priority", and we don't want to be confused about what units it is (e.g. it could be milliseconds etc)
/// </summary>
public struct GameStartPriority : IComparable<GameStartPriority> { private int priority; public override string ToString() { return String.Format("[GameStartPriority] " + priority); }

    /// <summary>
    /// Implicit conversions let plain ints be passed wherever a priority is expected, e.g. 1000
    /// becomes the default priority.
    /// </summary>
    public static implicit operator GameStartPriority(int i) { return new GameStartPriority { priority = i }; }
    public static implicit operator int(GameStartPriority p) { return p.priority; }

    /// <summary>
    /// Ascending comparison; callers needing higher-first order must sort descending, e.g. 9000
    /// before 3100 before 3000.
    /// </summary>
    public int CompareTo(GameStartPriority other) {
        return priority.CompareTo(other.priority);
    }

    /// <summary>
    /// For subscribers that use what default-priority subscribers set up, e.g. the vehicle audio reads the controller
    /// that SplineVehicleBehaviour builds; called after them.
    /// </summary>
    public static GameStartPriority mixedPriorities = 1500;
}
}
