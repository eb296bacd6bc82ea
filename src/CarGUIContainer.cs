/*
 * Buy-button slot for one car in the selection list; SetPrice records its price and list index,
 * and a click raises evtBuy with both plus this container so its button can be hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using tk2dRuntime.TileMap;

public class CarGUIContainer : MonoBehaviour
{
	public tk2dUIItem btnBuy;
	public tk2dTextMesh price;
	int _price;

	int _index;

	public event Action<int, int, CarGUIContainer> evtBuy;

	void OnEnable()
	{
		btnBuy.OnClick += Buy;
	}

	void OnDisable()
	{
		btnBuy.OnClick -= Buy;
	}

	void Buy()
	{
		if (evtBuy != null) evtBuy(_price, _index, this);
	}

	public void SetPrice(int i, int index)
	{
		_price = i;
		_index = index;

		this.price.text = i.ToString();
	}

	public void ShowBuy(bool show = true)
	{
		btnBuy.gameObject.SetActive(show);
	}
}
