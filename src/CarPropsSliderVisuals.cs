/*
 * Shows the current car's bonus, fuel and health on three sliders, refreshing whenever the
 * inventory reports a car change.
 */
using UnityEngine;

public class CarPropsSliderVisuals : MonoBehaviour
{
	public UISlider slider1;
	public UISlider slider2;
	public UISlider slider3;

	void Start ()
	{
		carChanged(DataModel.Inventory.CurrentCar);
	}

	private void OnEnable()
	{
		DataModel.Inventory.CarChangedEvent += carChanged;
	}

	private void OnDisable()
	{
		if(!DataModel.IsInitialized)
			return;

		DataModel.Inventory.CarChangedEvent -= carChanged;
	}
	
	public void carChanged(CarBuyableItem car)
	{
		// A CarBonus of 1.5 sets 0.5 on the first slider; fuel fills its slider at 150 and health
		// at 200.
		this.slider1.value = car.CarBonus - 1;
		this.slider2.value = car.Fuel/150f;
		this.slider3.value = car.Health/200f;
	}
}
