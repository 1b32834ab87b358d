/*
 * Number stepper that keeps its value in the label text: reads parse the label and writes clamp to
 * minValue..maxValue, so 99.5 plus a step of 1 shows 100.
 */
using UnityEngine;

public class FloatView : MonoBehaviour 
{
	[SerializeField]
	private UILabel label;

	[SerializeField] 
	private float minValue;

	[SerializeField] 
	private float step = 1;

	[SerializeField] 
	private float maxValue = 100;

	public float Value
	{
		get
		{
			return float.Parse ( label.text );
		}
		set
		{
			label.text = Mathf.Clamp( value, minValue, maxValue ).ToString();
		}
	}

	public void Increase()
	{
		Value += step;
	}
	
	public void Decrease()
	{
		Value -= step;
	}
}
