/*
 * Social button that hides itself at Start if the player is already logged in and hideIfLogined is
 * set; a click opens achievements or starts a login.
 */
using UnityEngine;

public class SocialLoginButton : MonoBehaviour
{
    public bool openAchievements;
    public bool hideIfLogined;

    private void Start()
    {
        if ( hideIfLogined && SocialPlayer.IsLogined )
        {
            gameObject.SetActive(false);
        }
    }

    private void OnClick()
    {
	    if ( openAchievements )
	    {
		    SocialPlayer.OpenAchievements();
	    }
	    else
	    {
		    SocialPlayer.Login(null);
	    }
    }
}
