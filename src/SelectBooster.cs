/*
 * Booster button that reports clicks through OnClicked and shows selection by alpha, full when
 * selected and 0.3 otherwise; State applies each change to the sprite.
 */
using System;
using UnityEngine;

public class SelectBooster : MonoBehaviour {

	public event Action<SelectBooster> OnClicked;

	public UISprite me;
	public bool isSelected;
	public BoosterType type;

    void Start()
    {
	    SetState();
    }

    void OnClick()
	{
		if ( OnClicked != null )
		{
			OnClicked(this);
		}
	}

	public bool State
	{
		get {
			return isSelected;
		}
		set {
			isSelected = value;
			SetState();
		}
	}

	void SetState () {
		me.alpha = isSelected ? 1 : 0.3f;
	}
}
