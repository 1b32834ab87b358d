/*
 * Displays an ItemProperty's caption and value, plus its money text when a money object is
 * assigned; empty money hides that object.
 */
using UnityEngine;

public class ScrollItemPropertyView : MonoBehaviour
{
    public UILabel captionLabel;
    public UILabel valueLabel;
    public UILabel moneyLabel;
    public GameObject moneyGO;

	public void Init( ItemProperty model )
	{
	    captionLabel.text = model.caption;
	    valueLabel.text = model.value;

        if ( moneyGO == null )
        {
            return;
        }

	    if ( string.IsNullOrEmpty(model.money) )
	    {
	        moneyGO.SetActive(false);
	    }
	    else
	    {
	        moneyLabel.text = model.money;
	    }
	}
}
