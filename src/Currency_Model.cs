/*
 * Holds the gem, coin and energy balances and an inspector-set pack array for each currency, as a
 * scene-level Manager. The balance properties get and set the fields with no checks or events.
 */
using UnityEngine;

public class Currency_Model : Manager<Currency_Model> {

    private int _gems;
    [SerializeField]
    private CurrencyPack[] _gemsPacks;

    private int _coins;
    [SerializeField]
    private CurrencyPack[] _coinsPacks;

    private float _energy;
    [SerializeField]
    private CurrencyPack[] _energyPacks;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public int Gems{ get{return _gems;} set{_gems=value;}}
    public int Coins{ get{return _coins;} set{_coins=value;}}
    public float Energy{ get{return _energy;} set{_energy=value;}}
}
