/*
 * Displays one stat of the car picked in the selection manager as a clipped level bar with divider
 * masks, a price text and buy or max indicators. The selection event assigns Stat, whose setter
 * redraws everything. The buy button passes the current stat to the manager's BuyUpgrade.
 */
using UnityEngine;

public class CarStatView : MonoBehaviour {
    public tk2dClippedSprite clippedBar;
    public tk2dClippedSprite clippedBarGrey;
    public tk2dTextMesh nameText;
    public tk2dTextMesh valueText;

    public tk2dUIItem btnBuy;
    public tk2dUIItem btnBuyDisable;

    /// <summary>
    /// Chooses which of the selected car's three stats this view follows in CarSelected.
    /// </summary>
    public StatType type;
    private Stat _stat;
    private Car _car;

    public GameObject maskPrefab;

    /// <summary>
    /// Masks built for the current stat; they are destroyed and rebuilt on every redraw.
    /// </summary>
    private System.Collections.Generic.List<Transform> _masks;

    public Transform maxText;

    public Stat Stat {
        get { return _stat; }
        set {
            _stat = value;                        
            UpdateVisuals();
        }
    }

    private void OnEnable()
    {
        Manager<CarsSelectionManager>.Instance.evtCarSelected += CarSelected;
        btnBuy.OnClick+=BuyUpgrade;
    }

    
    void OnDisable()
    {
        if (Manager<CarsSelectionManager>.Instance != null)
        {
            Manager<CarsSelectionManager>.Instance.evtCarSelected -= CarSelected;
        }
        btnBuy.OnClick-=BuyUpgrade;
    }

    void Start()
    {
        UpdateVisuals();
    }

    private void BuyUpgrade()
    {
        Manager<CarsSelectionManager>.Instance.BuyUpgrade(_stat);
    }

    void CarSelected(Car car)
    {
        // _car is stored before Stat is set because the setter's UpdateVisuals reads
        // _car.IsUnlocked.
        _car = car;
        if(type == StatType.Acceleration)
        {
            Stat = car.Acceleration;
        }
        if (type == StatType.MaxSpeed)
        {
            Stat = car.MaxSpeed;
        }
        if(type == StatType.Handling)
        {
            Stat = car.Handling;
        }
    }

    public void UpdateVisuals()
    {
        Debug.Log("Visuals Updated");
        int max=0;
        // With no stat assigned yet, as at Start before any selection, nothing is drawn.
        if (_stat != null)
        {
            max=_stat.MaxLevel;
            if (_masks != null)
            {
                for (int i = 0; i < _masks.Count; i++)
                {
                    Destroy(_masks[i].gameObject);
                }
                _masks.Clear();
            }

            // LevelsCount masks are created, spaced as if the bar had MaxLevel segments.
            _masks = CreateMasks(clippedBar, max, _stat.LevelsCount);

            // Example: CurrentLevelIndex 2 and MaxLevel 5 show 3/5 = 0.6 of the coloured bar. The
            // grey bar shows LevelsCount/MaxLevel, for example 4/5 = 0.8.
            clippedBar.ClipRect = new Rect(0, 0, (float)(_stat.CurrentLevelIndex+1) / (float)_stat.MaxLevel, 1.0f);
            clippedBarGrey.ClipRect = new Rect(0, 0, (float)(_stat.LevelsCount) / (float)_stat.MaxLevel, 1.0f);
            nameText.text = _stat.type.ToString();
            if (_stat.CurrentLevel != null)
            {
                valueText.text = _stat.CurrentLevel.priceInCoins.ToString();
            }
            else
            {
                valueText.text = "---";
            }
            
            // Only one of these three is active: buy when not fully upgraded and the car is
            // unlocked, disabled buy when not fully upgraded and the car is locked, max text when
            // fully upgraded.
            btnBuy.gameObject.SetActive(!_stat.IsFullyUpgrated&&_car.IsUnlocked);
            btnBuyDisable.gameObject.SetActive(!_stat.IsFullyUpgrated&&!_car.IsUnlocked);
            maxText.gameObject.SetActive(_stat.IsFullyUpgrated);
        }
    }


    /// <summary>
    /// Makes maskCount masks and spaces them over the bar by the segment count.
    /// </summary>
    private System.Collections.Generic.List<Transform> CreateMasks(tk2dBaseSprite sprite, int noOfSegments, int maskCount)
    {
        System.Collections.Generic.List<Transform> res = new System.Collections.Generic.List<Transform>();
        for(int i = 0; i < maskCount; i++)
        {
            GameObject mask = Instantiate(maskPrefab) as GameObject;
            res.Add(mask.transform);            
        }
        // Mask i sits at (i+1)*width/segments - width/2 from the parent's centre. Example: width
        // 100 and 5 segments with 4 masks give -30, -10, 10 and 30, which are the inner segment
        // boundaries.
        float barSizeX = sprite.GetBounds().size.x;
        for (int i = 0; i < res.Count; i++)
        {
            
            res[i].parent = clippedBar.transform.parent;
            res[i].localPosition = new Vector3((i+1)* (barSizeX / noOfSegments) - (barSizeX / 2), 0, -2);
            res[i].gameObject.SetActive(true);
            res[i].GetComponent<tk2dUIMask>().depth = 7.1f;
        }

        return res;
    }

}
