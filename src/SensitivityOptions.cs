/*
 * Control-sensitivity slider that loads the saved value, default 0.5, on enable and moves it by
 * 0.1 per button, saving the slider's resulting value.
 */
using UnityEngine;

public class SensitivityOptions : MonoBehaviour 
{
    public UISlider slider;

	void Start () 
    {
        
	}
	
	void OnEnable () 
    {
        slider.value = PlayerPrefs.GetFloat("control_sensitivity", 0.5f);
	}

	public void OnClickMinus () 
    {
        changeSence(-0.1f);
    }
    private void changeSence(float val)
    {
        slider.value += val;
        PlayerPrefs.SetFloat("control_sensitivity",slider.value);
    }
	public void OnClickPlus () 
    {
        changeSence(0.1f);
    }
}
