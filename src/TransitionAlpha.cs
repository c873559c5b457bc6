/*
 * Fades the alpha of whichever Image, SpriteRenderer, Text or CanvasGroup sits on the object.
 * Awake caches those components, and Start or start() fills currentParam_ before startTransition
 * arms the run, optionally after a delay. Update then advances t_ each frame and eases alpha
 * between from and to. At the end of a cycle it stops, loops or reverses according to type, and
 * invokes completeAction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TransitionAlpha : BaseTween
{
    /// <summary>
    /// With from=1 and to=0, the default run fades out.
    /// </summary>
    public float from = 1, to;
    public float duration = 1, delay;
    public bool runOnStart = true, useDelayInLoop;
    public bool oneTime = true;
    public TweenType type;
    public EaseType easing;
    public UnityEvent completeAction;

    public TransitionParams[] transitionParams;

    private bool isRunning_ = false;
    /// <summary>
    /// A value of 1 plays from toward to; -1 plays back from the end toward from.
    /// </summary>
    private int dir_ = 1;

    private Image image_; // can update image color
    private SpriteRenderer spRend_; // can update sprite renderer color
    private Text text_; // can update text color
    private CanvasGroup canvasGroup_; // can update canvas group alpha
    float t_;
    /// <summary>
    /// Colour is read and written on the first component found, in the order image, sprite, text,
    /// canvas group. The canvas-group case carries only alpha. One of the four components must be
    /// present, since with none canvasGroup_ is null.
    /// </summary>
    private Color target
    {
        get
        {
            if (image_)
                return image_.color;
            else if (spRend_)
                return spRend_.color;
            else if (text_)
                return text_.color;
            else return new Color(0, 0, 0, canvasGroup_.alpha);
        }

        set
        {
            if (image_)
                image_.color = value;
            else if (spRend_)
                spRend_.color = value;
            else if (text_)
                text_.color = value;
            else canvasGroup_.alpha = value.a;
        }
    }
    /// <summary>
    /// Color is a struct, so alpha is changed on this copy and then written back through target.
    /// </summary>
    private Color temp_;
    private TransitionParams currentParam_;

    void Awake()
    {
        image_ = GetComponent<Image>();
        text_ = GetComponent<Text>();
        spRend_ = GetComponent<SpriteRenderer>();
        canvasGroup_ = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        // t_ and dir_ keep their defaults of 0 and 1, so the start-up run goes forward from from.
        if (runOnStart)
        {
            currentParam_ = new TransitionParams();
            currentParam_.duration = duration;
            currentParam_.delay = delay;
            currentParam_.easing = easing;

            startTransition();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isRunning_) return;

        t_ += Time.deltaTime * dir_;

        temp_ = target;
        // Reverse runs use the same from-to curve with t_ falling, so they replay the forward fade
        // backwards.
        temp_.a = Easing.changeValue(from, to, t_, currentParam_.duration, currentParam_.easing);
        target = temp_;

        if ((dir_ == 1 && t_ >= currentParam_.duration) ||
            (dir_ == -1 && t_ <= 0))
        {
            temp_ = target;
            // Alpha is snapped to the exact end value, since t_ usually overshoots the end by part
            // of a frame.
            temp_.a = dir_ == 1 ? to : from;
            target = temp_;

            switch (type)
            {
                case TweenType.Once:
                    isRunning_ = false;
                    completeAction.Invoke();
                    // Listeners are removed after the first completion, so later runs invoke
                    // nothing unless listeners are added again.
                    completeAction.RemoveAllListeners();
                    break;

                case TweenType.Loop:
                    t_ = dir_ == 1 ? 0 : currentParam_.duration;
                    temp_ = target;
                    temp_.a = dir_ == 1 ? from : to;
                    target = temp_;
                    completeAction.Invoke();
                    // Stopping and rerunning startTransition applies the delay again before each
                    // new cycle.
                    if (useDelayInLoop)
                    {
                        isRunning_ = false;
                        startTransition();
                    }
                    break;

                case TweenType.PingPong:
                    t_ = dir_ == 1 ? currentParam_.duration : 0;
                    dir_ *= -1;
                    completeAction.Invoke();
                    if (useDelayInLoop)
                    {
                        isRunning_ = false;
                        startTransition();
                    }
                    break;
            }

            // oneTime removes the component at the first cycle end whatever the type, so Loop and
            // PingPong then run only once.
            if (oneTime) Destroy(this);
        }
    }

    void delayStart()
    {
        isRunning_ = true;
    }

    void startTransition()
    {
        // A zero or negative delay starts the run at once and is stored as 0. Otherwise delayStart
        // sets the flag through Invoke, which counts scaled time.
        if (currentParam_.delay <= 0)
        {
            currentParam_.delay = 0;
            isRunning_ = true;
        }
        else
        {
            Invoke("delayStart", currentParam_.delay);
        }
    }

    public void playForward()
    {
        start(true);
    }

    public void playReverse()
    {
        start(false);
    }

    public void start(bool forward = true, int trIndex = -1)
    {
        // trIndex -1 is checked first, so the array is not touched in that case. An index in range
        // shares that array entry, so the delay clamp in startTransition writes into it.
        if (trIndex == -1 || trIndex >= transitionParams.Length)
        {
            currentParam_ = new TransitionParams();
            currentParam_.duration = duration;
            currentParam_.delay = delay;
            currentParam_.easing = easing;
        }
        else
        {
            currentParam_ = transitionParams[trIndex];
        }

        t_ = forward ? 0 : currentParam_.duration;

        dir_ = forward ? 1 : -1;

        startTransition();
    }

    /// <summary>
    /// This only sets alpha; a running fade overwrites it on its next Update.
    /// </summary>
    public void resetAlphaToBegin()
    {
        temp_ = target;
        temp_.a = from;
        target = temp_;
    }

    public void resetAlphaToEnd()
    {
        temp_ = target;
        temp_.a = to;
        target = temp_;
    }
}
