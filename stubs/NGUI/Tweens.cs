// Stand-in for NGUI's tweeners (UITweener, TweenPosition, TweenAlpha): each advances a factor
// every frame while enabled, applies it, and tells its object (OnFinished) when it ends.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float delay;
    [SerializeField] private float _factor;
    [SerializeField] private int _direction = 1;
    private float _startTime;

    /// <summary>
    /// Back to the start of the current direction.
    /// </summary>
    public void ResetToBeginning()
    {
        _factor = _direction > 0 ? 0 : 1;
        OnUpdate(_factor, false);
    }

    public void PlayForward()
    {
        Play(1);
    }

    public void PlayReverse()
    {
        Play(-1);
    }

    public void Update()
    {
        if (Time.time < _startTime)
        {
            return;
        }
        // The factor moves linearly with time. Unlike NGUI's UITweener, this stub has no easing
        // method, no animation curve, and no Loop or PingPong style; each play runs once.
        _factor += (duration > 0 ? Time.deltaTime / duration : 1) * _direction;
        _factor = _factor < 0 ? 0 : _factor > 1 ? 1 : _factor;
        var finished = _direction > 0 ? _factor >= 1 : _factor <= 0;
        OnUpdate(_factor, finished);
        if (finished)
        {
            enabled = false;
            // The end is signalled only by an OnFinished message to this object. NGUI's UITweener
            // runs its onFinished delegates instead.
            SendMessage("OnFinished");
        }
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    private void Play(int direction)
    {
        _direction = direction;
        _startTime = Time.time + delay;
        enabled = true;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.duration = duration;
        tween.ResetToBeginning();
        tween.PlayForward();
        return tween;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

/// <summary>
/// Tweens the alpha of the widget or panel on its object.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        return Begin(go, duration, alpha, 0);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
    {
        var tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        var rect = go.GetComponent<UIRect>();
        tween.from = rect != null ? rect.alpha : 1;
        tween.to = alpha;
        tween.duration = duration;
        tween.delay = delay;
        tween.ResetToBeginning();
        tween.PlayForward();
        return tween;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        var rect = GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = from + (to - from) * factor;
        }
    }
}
