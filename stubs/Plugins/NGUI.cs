// Stand-in for the NGUI 2.x widgets, tweens and panels the game uses: they hold their values; nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    Color mColor = Color.white;
    public Color color { get { return mColor; } set { mColor = value; } }
    public int depth { get; set; }
}

public class UILabel : UIWidget
{
    public string text { get; set; }
    public enum Effect { None, Shadow, Outline }
    public Effect effectStyle;
    public Color effectColor;
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
    float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Math.Clamp(value, 0f, 1f); } }
}

// NGUI's UIButton derives from UIButtonColor, of which nothing is used.
public class UIButton : MonoBehaviour
{
    bool mEnabled = true;
    /// <summary>
    /// A plain flag here. NGUI's UIButton reads and toggles its collider and recolours the button.
    /// </summary>
    public bool isEnabled { get { return mEnabled; } set { mEnabled = value; } }
}

public class UICheckbox : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public Transform radioButtonRoot; // a radio group (tabs): checking one unchecks the others; a checked one cannot be unchecked
    bool mChecked;

    // Tells eventReceiver only when the value changes (not at Start).
    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (mChecked == value || (radioButtonRoot != null && !value)) return;
            if (radioButtonRoot != null)
                foreach (var cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                    if (cb != this && cb.radioButtonRoot == radioButtonRoot && cb.mChecked) cb.Set(false);
            Set(value);
        }
    }

    void Set(bool value)
    {
        mChecked = value;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
    }

    // A tap on the checkbox (NGUI's OnClick): the host delivers it with `send <checkbox> OnClick`.
    void OnClick() { if (enabled) isChecked = !isChecked; }
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;
    public float sliderValue { get { return mValue; } set { mValue = Math.Clamp(value, 0f, 1f); } }

    // Stand-in only: dragging the thumb to a position (0..1), what the console host's `send <slider> OnDrag 0.9` does.
    void OnDrag(float position) { sliderValue = position; }
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange { get; set; }
}

public class UIGrid : MonoBehaviour
{
    /// <summary>
    /// Only stored here. NGUI's UIGrid repositions its children in its next Update and clears the
    /// flag.
    /// </summary>
    public bool repositionNow;
}

public class UIDraggablePanel : MonoBehaviour { }

public abstract class UITweener : MonoBehaviour
{
    // NGUI tweens ignore timeScale: one host frame is 1/60 s of real time.
    internal const float RealDelta = 1f / 60f;

    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float mFactor;

    public void Reset() { mFactor = 0f; OnUpdate(0f); }

    protected abstract void OnUpdate(float factor);

    void Update()
    {
        mFactor += duration > 0f ? RealDelta / duration : 1f;
        if (mFactor < 1f) { OnUpdate(mFactor); return; }
        mFactor = 1f;
        OnUpdate(1f);
        if (!string.IsNullOrEmpty(callWhenFinished))
            (eventReceiver != null ? eventReceiver : gameObject).SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        if (mFactor == 1f) enabled = false;   // unless the callback restarted it with Reset()
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w == null) return;
        Color c = w.color;
        w.color = new Color(c.r, c.g, c.b, from + (to - from) * factor);
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    // Eases localPosition toward target (as NGUI's spring, on real time) and snaps when close.
    void Update()
    {
        Vector3 from = transform.localPosition;
        Vector3 to = Vector3.Lerp(from, target, 1f - (float)Math.Exp(-strength * UITweener.RealDelta));
        if ((target - to).magnitude < 0.5f) { to = target; enabled = false; }
        transform.localPosition = to;
    }
}
