using System;

/// <summary>
/// The level's outcome. Each event starts with an empty listener, so raising it never finds it null;
/// _UIController puts its own in place when it wakes.
/// </summary>
public static class _EventManager
{
    public static Action OnLevelPassed = delegate { };
    public static Action OnLevelFailed = delegate { };
}
