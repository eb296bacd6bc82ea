/*
 * Confirmation dialog for buying a car: SetPrice stores and shows the price, and either button
 * hides the panel before raising evtAccepted with the stored price or evtDeclined.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using tk2dRuntime.TileMap;

public class BuyThisCarPanel : Panel
{
	public tk2dUIItem btnYes;

	public tk2dUIItem btnNo;

	public tk2dTextMesh price;
	int _price;

	public event Action<int> evtAccepted;

	public event Action evtDeclined;

	public void SetPrice(int i)
	{
		_price = i;
		price.text = i.ToString();
	}

	/// <summary>
	/// Click handlers are attached only while the panel is enabled.
	/// </summary>
	void OnEnable()
	{
		btnYes.OnClick += ChooseYes;
		btnNo.OnClick += ChooseNo;
	}

	void OnDisable()
	{
		btnYes.OnClick -= ChooseYes;
		btnNo.OnClick -= ChooseNo;
	}

	void ChooseNo()
	{
		Hide();

		if (evtDeclined != null) evtDeclined();
	}
	
	void ChooseYes()
	{
		Debug.Log("sssssssss");
		Hide();

		if (evtAccepted != null) evtAccepted(_price);
	}
}
