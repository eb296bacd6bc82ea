// Stand-in for the 2D Toolkit plug-in (tk2d): a horizontal scroll area; the host scrolls it by setting Value.
using System;
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;
    public float stepWidth;

    public float ContentLength { get; set; }
    public float VisibleAreaLength { get; set; }

    float _value;

    // 0 shows the start of the content, 1 its end: the container moves left by Value times the hidden length.
    public float Value
    {
        get => _value;
        set
        {
            _value = Math.Clamp(value, 0f, 1f);
            if (contentContainer == null)
                return;
            Vector3 p = contentContainer.transform.localPosition;
            p.x = -_value * Math.Max(0f, ContentLength - VisibleAreaLength);
            contentContainer.transform.localPosition = p;
        }
    }
}
