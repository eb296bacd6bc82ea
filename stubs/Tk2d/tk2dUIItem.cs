// Stand-in for the 2D Toolkit plug-in (tk2d): a UI item raising press, release and click events.
// Nothing reads real input; the host taps it (SimulateClick) or presses and releases it (Press/Release).
using System;
using UnityEngine;

public struct tk2dUITouch
{
    public Vector2 position;
    public Vector2 deltaPosition;
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action<tk2dUIItem> OnDownUIItem;
    public event Action<tk2dUIItem> OnUpUIItem;

    public tk2dUITouch Touch { get; private set; }

    // Inspector wiring: a click also sends this message to the target object.
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";

    // Inactive or disabled items ignore input, as on a device.
    public void Press(Vector2 screenPos)
    {
        if (!isActiveAndEnabled)
            return;
        Touch = new tk2dUITouch { position = screenPos, deltaPosition = Vector2.zero };
        OnDown?.Invoke();
        OnDownUIItem?.Invoke(this);
    }

    public void Release(Vector2 screenPos)
    {
        if (!isActiveAndEnabled)
            return;
        Touch = new tk2dUITouch { position = screenPos, deltaPosition = screenPos - Touch.position };
        OnUp?.Invoke();
        OnUpUIItem?.Invoke(this);
    }

    // A tap where the last touch was: down, up, then click.
    public void SimulateClick()
    {
        if (!isActiveAndEnabled)
            return;
        Press(Touch.position);
        Release(Touch.position);
        OnClick?.Invoke();
        if (sendMessageTarget != null && SendMessageOnClickMethodName != "")
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, SendMessageOptions.DontRequireReceiver);
    }
}

public static class tk2dUITime
{
    // Unscaled, so UI timers keep running while the game is paused.
    public static float deltaTime => Time.unscaledDeltaTime;
}
