using UnityEngine;

/// <summary>
/// Steering slider that rests in its centre.
/// </summary>
public class SliderCentric : MonoBehaviour
{
	public static SliderCentric instance;

	public UISlider slider;

	void Awake()
	{
		instance = this;
	}

	public void ResetWheel()
	{
		slider.value = 0.5f;
	}
}
