/*
 * Serializable pack data: the amount, its cost and the currency the cost is paid in.
 */
using UnityEngine;

[System.Serializable]
public class CurrencyPack {
    /// <summary>
    /// id is private and has no SerializeField, so Unity does not save it with the pack.
    /// </summary>
    int id;
    public float value;
    public float cost;
    public CurrencyType cost_type;
}
