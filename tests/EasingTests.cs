/*
 * Checks the easing helpers at the halfway point: from 0 to 10 at time 1 of duration 2, Linear
 * gives 5, EaseInQuad gives 10 × 0.25 = 2.5 and EaseOutQuad gives 10 × 0.75 = 7.5, and vectors
 * ease each component the same way.
 */
using UnityEngine;
using Xunit;

public class EasingTests
{
    [Fact]
    public void EasesAFloatAVector2AndAVector3()
    {
        Assert.Equal(5f, Easing.changeValue(0, 10, 1, 2, EaseType.Linear));
        Assert.Equal(2.5f, Easing.changeValue(0, 10, 1, 2, EaseType.EaseInQuad));
        Assert.Equal(7.5f, Easing.changeValue(0, 10, 1, 2, EaseType.EaseOutQuad));
        Assert.Equal(new Vector2(2.5f, 5f), Easing.changeVector2(new Vector2(0, 0), new Vector2(10, 20), 1, 2, EaseType.EaseInQuad));
        Assert.Equal(new Vector3(7.5f, 15f, 22.5f), Easing.changeVector3(new Vector3(0, 0, 0), new Vector3(10, 20, 30), 1, 2, EaseType.EaseOutQuad));
    }

    [Fact]
    public void AnEaseTypeItDoesNotHandleGivesZero()
    {
        // A type the switch does not handle gives zero, not the start value 3, for the float and
        // for every vector component.
        var unknown = (EaseType)99;
        Assert.Equal(0f, Easing.changeValue(3, 10, 1, 2, unknown));
        Assert.Equal(new Vector2(0, 0), Easing.changeVector2(new Vector2(3, 3), new Vector2(10, 20), 1, 2, unknown));
        Assert.Equal(new Vector3(0, 0, 0), Easing.changeVector3(new Vector3(3, 3, 3), new Vector3(10, 20, 30), 1, 2, unknown));
    }
}
