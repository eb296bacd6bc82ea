/*
 * Base for one booster in the shop. While the entry is enabled, its info and buy buttons call the
 * virtual ShowInfo and Buy, which subclasses override. Disabling the entry removes those handlers.
 * Awake shows the buy state, and ShowIsOwned later swaps it for the owned state.
 */
using UnityEngine;

public class BoosterItem : MonoBehaviour
{
    public tk2dUIItem btnInfo;
    public tk2dUIItem btnBuy;
    public tk2dTextMesh price;
    public Transform buyState;
    public Transform ownedState;

    protected virtual void OnEnable()
    {
        btnInfo.OnClick += ShowInfo;
        btnBuy.OnClick += Buy;
    }

    protected virtual void OnDisable()
    {
        btnInfo.OnClick -= ShowInfo;
        btnBuy.OnClick -= Buy;
    }

    protected virtual void ShowInfo()
    {
     
    }

    protected virtual void Buy()
    {

    }

    void Awake()
    {
        buyState.gameObject.SetActive(true);
        ownedState.gameObject.SetActive(false);
    }

    /// <summary>
    /// Nothing here switches back to the buy state.
    /// </summary>
    public void ShowIsOwned()
    {
        buyState.gameObject.SetActive(false);
        ownedState.gameObject.SetActive(true);
    }
}
