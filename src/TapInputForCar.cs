/*
 * Two on-screen buttons steer the car. Holding a side steers at once and then again after a wait
 * that halves each time, until release. The buttons stay hidden until the map manager's race-start
 * event. That event places them near the screen edges, gives each a collider covering half the
 * screen, shows them and fades their sprites.
 */
using UnityEngine;
using System.Collections;

public class TapInputForCar : InputForCar
{
    public tk2dUIItem left;
    public tk2dUIItem right;

    /// <summary>
    /// Held flags that the repeat coroutines check to know when to stop.
    /// </summary>
    bool _leftIsPress;
    bool _rightIsPress;
    /// <summary>
    /// Handles of the running repeat coroutines, kept so a new press can stop the old one.
    /// </summary>
    Coroutine _leftRoutine;
    Coroutine _rightRoutine;

    /// <summary>
    /// Distance of each button from its side edge, as a fraction of the GUI view width.
    /// </summary>
    public float ratioFromMargin = 0.2f;
    /// <summary>
    /// First wait between repeated steers, in seconds.
    /// </summary>
    public float time = 0.1f;
    void OnEnable()
    {
        left.OnDown += LeftDown;
        left.OnUp += LeftUp;
        right.OnDown += RightDown;
        right.OnUp += RightUp;

        Manager<MapManager>.Instance.evtStartRace += StartRace;
    }

    void OnDisable()
    {
        left.OnDown -= LeftDown;
        left.OnUp -= LeftUp;
        right.OnDown -= RightDown;
        right.OnUp -= RightUp;

        if (Manager<MapManager>.Instance != null)
        {
            Manager<MapManager>.Instance.evtStartRace -= StartRace;
        }
    }

    void StartRace()
    {

        BoxCollider2D bLeft = left.GetComponent<BoxCollider2D>();
        BoxCollider2D bRight = right.GetComponent<BoxCollider2D>();
        Rect screenInGUI = Utils.SpecificCameraToWorldRect(Manager<GameManager>.Instance.GUICamera);
        // Both buttons sit 20% of the view height below the center; with ratio 0.2 and a 10-wide
        // view, the left one is 2 units in from the left edge.
        left.transform.position = new Vector3(screenInGUI.xMin + ratioFromMargin * screenInGUI.width, screenInGUI.center.y - screenInGUI.height * 0.2f, left.transform.position.z);
        // Uses the left button's z, so both buttons share one depth.
        right.transform.position = new Vector3(screenInGUI.xMax - ratioFromMargin * screenInGUI.width, screenInGUI.center.y - screenInGUI.height * 0.2f, left.transform.position.z);
        bLeft.size = new Vector2(screenInGUI.width / 2f, screenInGUI.height);
        // Shifts the half-screen box so it spans the left half: with ratio 0.2 and width 10, the
        // 5-wide box around x = 2 moves 0.5 right and covers 0 to 5.
        bLeft.offset = new Vector2((0.25f - ratioFromMargin) * screenInGUI.width, 0);
        bRight.size = new Vector2(screenInGUI.width / 2f, screenInGUI.height);
        // Mirror of the left offset, so the right box covers the right half.
        bRight.offset = new Vector2(-(0.25f - ratioFromMargin) * screenInGUI.width, 0);

        left.gameObject.SetActive(true);
        right.gameObject.SetActive(true);
        // Each fade starts after a 1 second delay and lasts 2.5 seconds.
        StartCoroutine(FadeSprites(left.transform, 2.5f,1));
        StartCoroutine(FadeSprites(right.transform, 2.5f, 1));
    }

    void RightDown()
    {
        _rightIsPress = true;
        // A press before the last routine's wait is over replaces that routine.
        if (_rightRoutine != null)
            StopCoroutine(_rightRoutine);
        _rightRoutine = StartCoroutine(DoRightRoutine(time));
    }

    /// <summary>
    /// Steers, waits, halves the wait and repeats while the side is held; with time 0.1 the waits
    /// are 0.1, 0.05, 0.025 seconds, so steering speeds up the longer the side is held.
    /// </summary>
    IEnumerator DoRightRoutine(float timeToWait)
    {
        while (_rightIsPress)
        {
            DoRight();
            yield return new WaitForSeconds(timeToWait);
            timeToWait /= 2;
        }
    }

    IEnumerator DoLeftRoutine(float timeToWait)
    {
        while (_leftIsPress)
        {
            DoLeft();
            yield return new WaitForSeconds(timeToWait);
            timeToWait /= 2f;
        }
    }

    void LeftDown()
    {
        _leftIsPress = true;
        if (_leftRoutine != null)
            StopCoroutine(_leftRoutine);
        _leftRoutine = StartCoroutine(DoLeftRoutine(time));
    }

    void LeftUp()
    {
        // Only clears the flag; the routine stops after its current wait ends.
        _leftIsPress = false;
    }

    void RightUp()
    {
        _rightIsPress = false;
    }

    void Start()
    {
        // Hidden until StartRace shows them.
        left.gameObject.SetActive(false);
        right.gameObject.SetActive(false);
    }

    /// <summary>
    /// After delay seconds, lerps the alpha of every tk2dBaseSprite under t from 1 to 0.2 over time
    /// seconds and keeps the colours; halfway through, the alpha is 0.6, and it ends at 0.2 because
    /// Lerp clamps.
    /// </summary>
    IEnumerator FadeSprites(Transform t, float time, float delay)
    {
        yield return new WaitForSeconds(delay);
        tk2dBaseSprite[] sprites = t.GetComponentsInChildren<tk2dBaseSprite>();
        float timePassed = 0;
        while (sprites != null && timePassed < time)
        {
            timePassed += Time.deltaTime;
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b,
                    Mathf.Lerp(1, 0.2f, timePassed / time));
            }
            yield return new WaitForEndOfFrame();
        }
    }
    void Update()
    {
    }
}
