/*
 * Turns DoLeft and DoRight calls into evtSwipeLeft and evtSwipeRight events; with no subscribers
 * the calls do nothing.
 */
using UnityEngine;

public class InputForCar : MonoBehaviour
{


  public event System.Action evtSwipeLeft;
  public event System.Action evtSwipeRight;

    public void DoLeft()
    {
        if (evtSwipeLeft != null)
        {
            evtSwipeLeft();
        }
    }

    public void DoRight()
    {
        if (evtSwipeRight != null)
        {
            evtSwipeRight();
        }
    }

}
