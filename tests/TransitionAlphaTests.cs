/*
 * Exercises TransitionAlpha fades on CanvasGroups from 0 to 1, stepping GameLoop in 0.25 s ticks.
 * It compares alpha across Once, Loop and PingPong runs, reverse play, indexed parameters and the
 * reset helpers. Fade builds each component with oneTime off so the component stays after its run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TransitionAlphaTests
{
    static (TransitionAlpha, CanvasGroup) Fade(TweenType type, float delay = 0, bool runOnStart = true)
    {
        var group = new GameObject("Fade").AddComponent<CanvasGroup>();
        group.alpha = 0;
        var fade = group.gameObject.AddComponent<TransitionAlpha>();
        fade.from = 0;
        fade.to = 1;
        fade.type = type;
        fade.delay = delay;
        fade.runOnStart = runOnStart;
        fade.oneTime = false;
        return (fade, group);
    }

    [Fact]
    public void FadesOnceLoopAndPingPongForwardAndInReverseByIndex()
    {
        GameLoop.Clear();
        var (once, onceAlpha) = Fade(TweenType.Once, delay: 0.5f);
        var (loop, loopAlpha) = Fade(TweenType.Loop);
        var (pingPong, pingPongAlpha) = Fade(TweenType.PingPong);
        var (reverse, reverseAlpha) = Fade(TweenType.Once, runOnStart: false);
        var (indexed, indexedAlpha) = Fade(TweenType.Once, runOnStart: false);
        var (fallback, fallbackAlpha) = Fade(TweenType.Once, runOnStart: false);
        var (reverseLoop, reverseLoopAlpha) = Fade(TweenType.Loop, runOnStart: false);
        reverse.playReverse();
        reverseLoop.playReverse();
        // The indexed entry has duration 2 with EaseInQuad, so 0.25 s gives 0.125² = 0.015625 and
        // 1.75 s gives 0.875² = 0.765625. Index 5 has no entry, and that fade moves like the
        // one-second linear default.
        indexed.transitionParams = new[] { new TransitionParams { duration = 2, easing = EaseType.EaseInQuad } };
        indexed.start(true, 0);
        fallback.start(true, 5);
        int onceDone = 0, loopDone = 0, pingPongDone = 0, reverseLoopDone = 0;
        once.completeAction.AddListener(() => onceDone++);
        loop.completeAction.AddListener(() => loopDone++);
        pingPong.completeAction.AddListener(() => pingPongDone++);
        reverseLoop.completeAction.AddListener(() => reverseLoopDone++);

        GameLoop.Run(0.25f, 0.25f);
        Assert.Equal(new[] { 0f, 0.25f, 0.25f, 0.75f, 0.015625f, 0.25f, 0.75f },
            new[] { onceAlpha.alpha, loopAlpha.alpha, pingPongAlpha.alpha, reverseAlpha.alpha, indexedAlpha.alpha, fallbackAlpha.alpha, reverseLoopAlpha.alpha });
        // At 1.75 s, Once has finished after its 0.5 s delay, Loop has wrapped to 0.75 and
        // PingPong has peaked and come back to 0.25. The reverse Once has reached 0, and the
        // reverse Loop has wrapped to 0.25.
        GameLoop.Run(1.5f, 0.25f);
        Assert.Equal(new[] { 1f, 0.75f, 0.25f, 0f, 0.765625f, 1f, 0.25f },
            new[] { onceAlpha.alpha, loopAlpha.alpha, pingPongAlpha.alpha, reverseAlpha.alpha, indexedAlpha.alpha, fallbackAlpha.alpha, reverseLoopAlpha.alpha });
        Assert.Equal((1, 1, 1, 1), (onceDone, loopDone, pingPongDone, reverseLoopDone));

        // A Once run clears its listeners when it fires.
        once.playReverse();
        // Playing the finished Once fade backwards brings alpha back to 0 without raising its
        // count.
        GameLoop.Run(1.75f, 0.25f);
        Assert.Equal((0f, 1), (onceAlpha.alpha, onceDone));

        fallback.resetAlphaToBegin();
        Assert.Equal(0f, fallbackAlpha.alpha);
        fallback.resetAlphaToEnd();
        Assert.Equal(1f, fallbackAlpha.alpha);
    }
}
