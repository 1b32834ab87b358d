/*
 * Opens the URL in urlString when the object is clicked.
 */
using UnityEngine;

public class OpenUrlOnClick : MonoBehaviour 
{
    public string urlString = "http://";

	void Start () 
    {

        
	}

    private void OnClick()
    {
        Application.OpenURL(urlString);
    }
}
