/*
 * Turns a horizontal swipe on this object's tk2dUIItem into a steer. The press stores the touch
 * position, and the release compares it with the release position and calls DoLeft or DoRight.
 */
using UnityEngine;

public class SwipeInputForCar : InputForCar
{
    public float minSwipeDist;

    tk2dUIItem uiitem;
    bool _isPressed;
    float _pressDuration;
    Vector2 _touchPosition;
    Vector2 _deltaPosition;

    void OnEnable()
    {
        if (uiitem == null)
        {
            uiitem = GetComponent<tk2dUIItem>();
        }
        uiitem.OnDownUIItem += OnDown;
        uiitem.OnUpUIItem += OnUp;
    }

    private void OnDisable()
    {
        if (uiitem != null)
        {
            uiitem.OnDownUIItem -= OnDown;
            uiitem.OnUpUIItem -= OnUp;
        }
    }

    void OnUp(tk2dUIItem obj)
    {
        // Start minus end, so a positive x means the finger moved left; e.g. a press at 300 and a
        // release at 100 give 200.
        _deltaPosition = _touchPosition - obj.Touch.position;
        Debug.Log(obj.Touch.deltaPosition);
        // A leftward swipe calls DoLeft and a rightward one DoRight; a move of exactly
        // minSwipeDist or less does neither.
        if (_deltaPosition.x > 0 && Mathf.Abs(_deltaPosition.x) > minSwipeDist)
        {
            Debug.Log("Swipe Dreapta");
            DoLeft();
        }
        if (_deltaPosition.x < 0 && Mathf.Abs(_deltaPosition.x) > minSwipeDist)
        {
            Debug.Log("Swipe Stanga");
            DoRight();
        }
    }

    void OnDown(tk2dUIItem obj)
    {
        _touchPosition = obj.Touch.position;
        _pressDuration = 0;
        _isPressed = true;
    }

    void Start()
    {
    }

    /// <summary>
    /// Adds up how long the current press has lasted; OnDown resets it to zero.
    /// </summary>
    void Update()
    {
        if (_isPressed)
        {
            _pressDuration += Time.deltaTime;
        }
    }
}
