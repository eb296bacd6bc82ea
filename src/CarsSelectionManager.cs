/*
 * Builds a horizontal car carousel and handles buying cars and starting play. Start creates one
 * container per car in DataManager's list, spaced carPadding apart, sizes the scroll area and
 * scrolls to the saved car. Each frame, Update scales and lifts each car by its distance from
 * selectorPoint, picks the selected car, and raises evtCarSelected when the selection changes.
 * Purchases deduct coins, unlock the car, save the cars and raise evtCarSelected again. Play saves
 * the selection and loads the gameplay scene.
 */
using System;
using Assets.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;
using tk2dRuntime.TileMap;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CarsSelectionManager : Manager<CarsSelectionManager>
{
	[Header("Scroll Data")]
	public tk2dUIScrollableArea scrollArea;

	public Transform selectorPoint;

	[Header("Panels")]
	public BuyThisCarPanel buyThisCarPanel;
	public NotEnoughCoinsPanel notEnoughCoinsPanel;
	public NotEnoughEnergyPanel notEnoughEnergyPanel;

	[Header("Other")]
	public tk2dTextMesh carName;
	public tk2dTextMesh locationName;
	public CarGUIContainer carGUIContainerPrefab;
	public tk2dUIItem btnPlay;
	
	private int _selectedCarIndex = 0;
	public event Action<Car> evtCarSelected;

	public float maxDistForScale = 100f;

	public float maxScaleFactor = 1f;
	public float minScaleFactor = 0.8f;

	public float maxDistForY = 100f;
	public float deltaForY = 100f;

	public float carPadding = 600f;

	/// <summary>
	/// Base y of each car container, filled in Start in the same order as carsTransforms so that
	/// Update can offset each car from it by index.
	/// </summary>
	private List<float> ys = new List<float>();
	List<Transform> carsTransforms = new List<Transform>();
	
	/// <summary>
	/// Compares the price of the stat's current level with the coin balance before upgrading, then
	/// raises evtCarSelected again for the selected car and saves the cars.
	/// </summary>
	public void BuyUpgrade(Stat stat)
	{
		if (stat.CurrentLevel.priceInCoins > CoinsManager.Instance.Coins)
		{
			notEnoughCoinsPanel.Show();
			return;
		}
		
		CoinsManager.Instance.RemoveCoins(stat.CurrentLevel.priceInCoins);
		stat.Upgrade();		

		if (evtCarSelected != null) evtCarSelected(DataManager.Instance.Cars[_selectedCarIndex]);
		DataManager.Instance.ExportCars();
	}

	void OnEnable()
	{
		btnPlay.OnClick += Play;

		buyThisCarPanel.evtAccepted += BuyCarWhenPlay;
	}

	void OnDisable()
	{
		btnPlay.OnClick -= Play;

		buyThisCarPanel.evtAccepted -= BuyCarWhenPlay;
	}

	void Start()
	{
		locationName.text = DataManager.Instance.CurrentLocation.Name.ToUpper();
		float lastCarWidth = 0f;

		List<Car> cars = DataManager.Instance.Cars;
		for (int i = 0; i < cars.Count; i++)
		{
			// The prefab is found by matching CarType in carPrefabs; containers are placed
			// relative to selectorPoint, so car i starts i * carPadding to its right.
			GameObject newObj = Instantiate(DataManager.Instance.carPrefabs.Find(y => y.type == cars[i].CarType).prefab);
			GameObject carContainer = Instantiate(carGUIContainerPrefab.gameObject);

			newObj.transform.parent = carContainer.transform;
			newObj.transform.localPosition = Vector3.zero;

			carContainer.transform.parent = scrollArea.contentContainer.transform;

			carContainer.transform.position = selectorPoint.position + new Vector3(i * carPadding, 0f, 0f);
			carsTransforms.Add(carContainer.transform);

			CarGUIContainer carGUIContainer = carContainer.GetComponent<CarGUIContainer>();
			carGUIContainer.ShowBuy(!cars[i].IsUnlocked);
			carGUIContainer.SetPrice((int)cars[i].PriceInCoins, i);
			carGUIContainer.evtBuy += BuyCar;

			// Only the last car's collider width is kept, for the content length computed below.
			if (i == cars.Count - 1)
			{
				lastCarWidth = newObj.GetComponent<BoxCollider2D>().size.x;
			}
		}

		var box = scrollArea.GetComponent<BoxCollider2D>();
		if (box != null)
		{
			var screenRect = Utils.ScreenToWorldRect;
			box.size = new Vector2(screenRect.width, screenRect.height * 0.7f);
		}

        // This second pass runs after every container is parented; it sets each car's x to
        // selectorPoint.x + i * carPadding again and records its base height.
        for (int i = 0; i < carsTransforms.Count; i++)
        {
            carsTransforms[i].position = new Vector3(selectorPoint.position.x + i * carPadding, carsTransforms[i].position.y, carsTransforms[i].position.z);
            ys.Add(carsTransforms[i].position.y);
        }
        
        // Content length is the last car's x plus its width plus half a screen; with three cars,
        // padding 600 and the selector at 0, the last x is 1200. The scroll step equals
        // carPadding, so each step moves one car.
        Transform lastTransform = carsTransforms[carsTransforms.Count - 1];

		//Sum of all paddings and half a screen in the end 
        scrollArea.ContentLength = lastTransform.position.x + lastCarWidth + Utils.ScreenToWorldRect.width / 2;
        scrollArea.VisibleAreaLength = Utils.ScreenToWorldRect.width;
        scrollArea.stepWidth = carPadding;

        _selectedCarIndex = DataManager.Instance.CurrentCarIndex;

		// Shifting the content left by index * carPadding puts the saved car on the selector; for
		// example, index 2 with padding 600 moves it by -1200. An out-of-range index leaves the
		// first car there and raises no event.
		if (_selectedCarIndex < carsTransforms.Count)
		{
			scrollArea.contentContainer.transform.localPosition -= new Vector3(_selectedCarIndex * carPadding, 0f, 0f);

			if (evtCarSelected != null) evtCarSelected(DataManager.Instance.Cars[_selectedCarIndex]);

			this.carName.text = DataManager.Instance.CurrentCar.Name.ToUpper();
		}
    }
	
	void Update()
	{
		for (int i = 0; i < carsTransforms.Count; i++)
		{
			// Scale comes from distance: with maxDistForScale 100, a car 10 units away gives (100
			// - 10) / 100 = 0.9. This is clamped into [minScaleFactor, maxScaleFactor], and the
			// amount above the minimum is passed to the sine ease-out.
			float x = GetDeltaX(selectorPoint.position.x, carsTransforms[i].position.x, maxDistForScale);
			x = (maxDistForScale - x) / maxDistForScale;

			x = Mathf.Max(Mathf.Min(maxScaleFactor, x), minScaleFactor);

			x = Ease.GetValue(Ease.EaseType.SineEaseOut, x - minScaleFactor, minScaleFactor, maxScaleFactor, maxScaleFactor - minScaleFactor);

			carsTransforms[i].localScale = new Vector3(x, x, 1f);


			// The vertical offset grows with distance up to maxDistForY. The distance is
			// normalized to 0..1, eased, multiplied by deltaForY and added to the stored base
			// height.
			float y = GetDeltaX(selectorPoint.position.x, carsTransforms[i].position.x, maxDistForY);
			y = Ease.GetValue(Ease.EaseType.SineEaseOut, y / maxDistForY, 0.0, 1.0, 1.0);

			// Z is the negated scale, so larger, nearer cars get the lowest z.
			carsTransforms[i].localPosition = new Vector3(carsTransforms[i].localPosition.x, ys[i] + y * deltaForY, -x);
		}
		
		int selectedCarIndex = _selectedCarIndex;
		float carX = carsTransforms[selectedCarIndex].position.x;
		float selectorX = selectorPoint.position.x;
		float currentDeltaX = carX > selectorX ? carX - selectorX : selectorX - carX;

		// Among the cars that qualify, the nearest one is taken.
		//0.8f hardcoded
		float nearestDeltaX = currentDeltaX * 0.8f;
		// Another car takes the selection only if it is closer than 80% of the current car's
		// distance. With the current car 300 away the threshold is 240, so a car 250 away does not
		// switch, and the selection holds until another car is clearly closer.
		for (int i = 0; i < carsTransforms.Count; i++)
		{
			carX = carsTransforms[i].position.x;
			float deltaX = carX > selectorX ? carX - selectorX : selectorX - carX;

			if (deltaX < nearestDeltaX)
			{
				selectedCarIndex = i;
				nearestDeltaX = deltaX;
			}
		}

		if (selectedCarIndex != _selectedCarIndex)
		{
			_selectedCarIndex = selectedCarIndex;

			this.carName.text = DataManager.Instance.Cars[_selectedCarIndex].Name.ToUpper();

			if (evtCarSelected != null) evtCarSelected(DataManager.Instance.Cars[_selectedCarIndex]);
		}

		// Only the selected car's particle systems emit; emission on every other car is switched
		// off each frame.
		for (int i = 0; i < carsTransforms.Count; i++)
		{
			SetParticleEffectsVisible(carsTransforms[i], i == _selectedCarIndex);
		}
	}

	/// <summary>
	/// Unlocks the car at the clicked container's index, which can differ from the selected car,
	/// while evtCarSelected is raised for the selected car.
	/// </summary>
	void BuyCar(int price, int index, CarGUIContainer carContainer)
	{
		if (price > CoinsManager.Instance.Coins)
		{
			notEnoughCoinsPanel.Show();
			return; 
		}

		carContainer.ShowBuy(false);

		CoinsManager.Instance.RemoveCoins(price);
		DataManager.Instance.Cars[index].IsUnlocked = true;

		DataManager.Instance.ExportCars();

		if (evtCarSelected != null)
		{
			evtCarSelected(DataManager.Instance.Cars[_selectedCarIndex]);
		}
	}

	/// <summary>
	/// Starting play needs at least one energy unless energy is frozen; if the selected car is
	/// locked, the buy panel opens instead of loading GamePlay.
	/// </summary>
	void Play()
	{
		if (EnergyManager.Instance.EnergyLevel < 1 && !EnergyManager.Instance.IsEnergyFreezed)
		{
			ShowNotEnoughEnergy();
			return;
		}

		if (DataManager.Instance.Cars[_selectedCarIndex].IsUnlocked)
		{
			DataManager.Instance.Progress.currentCarIndex = _selectedCarIndex;
			DataManager.Instance.ExportProgress();

			SceneManager.LoadScene("GamePlay");
		}

		else
		{
			ShowBuyThisCar();
		}
	}

	void ShowNotEnoughEnergy()
	{
		notEnoughEnergyPanel.Show();
	}

	void ShowBuyThisCar()
	{
		buyThisCarPanel.SetPrice((int)DataManager.Instance.Cars[_selectedCarIndex].PriceInCoins);
		buyThisCarPanel.Show();
	}

	/// <summary>
	/// Passing true turns emission on. Only the selected car emits.
	/// </summary>
	void SetParticleEffectsVisible(Transform t, bool makeVisible = false)
	{
		var particles = t.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particles.Length; i++)
		{
			ParticleSystem.EmissionModule emission = particles[i].emission;

			emission.enabled = makeVisible;
		}
	}

	/// <summary>
	/// Runs through buyThisCarPanel.evtAccepted. After unlocking the selected car it calls Play
	/// again, which now passes the lock check and loads the scene if the energy check still
	/// succeeds.
	/// </summary>
	void BuyCarWhenPlay(int price)
	{
		if (price > CoinsManager.Instance.Coins)
		{
			notEnoughCoinsPanel.Show();
			return;
		}

		CoinsManager.Instance.RemoveCoins(price);
		

		DataManager.Instance.Cars[_selectedCarIndex].IsUnlocked = true;

		DataManager.Instance.ExportCars();

		if (evtCarSelected != null)
		{
			evtCarSelected(DataManager.Instance.Cars[_selectedCarIndex]);
		}

		Play();
	}

	/// <summary>
	/// Returns the absolute distance between two x values, capped at maxX; for example, 30 and 180
	/// with a cap of 100 give 100.
	/// </summary>
	float GetDeltaX(float x1, float x2, float maxX)
	{
		float deltaX = x1 > x2 ? x1 - x2 : x2 - x1;		
		return Mathf.Min(deltaX, maxX);
	}
}
