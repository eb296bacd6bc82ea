/*
 * Keeps the coin balance inside the saved Progress and lets players exchange gems for coins
 * through configured packs. Every write to Coins raises evtCoinsUpdated with the new total and
 * then saves progress to disk. As a result, AddCoins, RemoveCoins, AddCoin and Buy all save at
 * once. Showing and hiding the coin panel are only forwarded as events for UI listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One purchasable pack: price is paid in gems, and value is the number of coins granted.
/// </summary>
[Serializable]
public class EnergyPack
{
    public int price;
    public int value;
}

/// <summary>
/// A runnable component to manage coins in the game.
/// </summary>
public class CoinsManager : ManagerPersistent<CoinsManager>
{    
    public int Coins
    {
        get { return  DataManager.Instance.Progress.coins; }
        set
        {
            DataManager.Instance.Progress.coins = value;
            if (evtCoinsUpdated != null)
            {
                evtCoinsUpdated(value);
            }
            DataManager.Instance.ExportProgress();
        }
    }

    public void AddCoins(int i)
    {
        Coins += i;
    }

    public void RemoveCoins(int i)
    {
        Coins -= i;
    }

    public List<EnergyPack> packs;

    public void Buy(int packNo)
    {
        // A pack number at or beyond the list length does nothing.
        if (packs.Count > packNo)
        {
            int price = packs[packNo].price;
            int value = packs[packNo].value;

            if (GemsManager.Instance.Gems >= price)
            {
                GemsManager.Instance.Gems -= price;
                Coins += value;
                HideCoinsPanel();
            }
            else
            {
                // Without enough gems, no balance changes: the coin panel is hidden and the gem
                // panel is shown instead.
                HideCoinsPanel();
                GemsManager.Instance.ShowGemsPanel();
            }
        }
    }

    public string GetValue(int packNo)
    {
        if (packs.Count > packNo)
        {
            return packs[packNo].value.ToString();
        }

        return String.Empty;
    }
    public string GetPrice(int packNo)
    {
        if (packs.Count > packNo)
        {
            return packs[packNo].price.ToString();
        }

        return String.Empty;


    }

    public void AddCoin()
    {
        Coins++;
    }

    public event Action<int> evtCoinsUpdated;

    public event Action evtShowPanel;
    public event Action evtHidePanel;

    public void ShowCoinsPanel()
    {
        if (evtShowPanel != null)
        {
            evtShowPanel();
        }
    }

    public void HideCoinsPanel()
    {
        if (evtHidePanel != null)
        {
            evtHidePanel();
        }
    }
}
