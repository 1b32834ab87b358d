/*
 * Options panel whose plus and minus buttons move music and sound volume by 0.1, apply the
 * slider's value to MasterAudio and save it in PlayerPrefs.
 */
using UnityEngine;

public class MusicOptions : MonoBehaviour 
{
    public UISlider musicSlider;
	public UISlider soundSlider;

    void OnEnable () 
    {
        musicSlider.value = MasterAudio.PlaylistMasterVolume;
        soundSlider.value = MasterAudio.MasterVolumeLevel;
	}

    public void OnClickMinusMusic () 
    {
        ChangeMusicVolume(-0.1f);
    }

    private void ChangeMusicVolume(float val)
    {
        musicSlider.value += val;
        // The slider's resulting value, not the raw sum, is what gets applied and saved.
        MasterAudio.PlaylistMasterVolume = musicSlider.value;
        PlayerPrefs.SetFloat("music_volume", musicSlider.value);
    }

    public void OnClickPlusMusic () 
    {
        ChangeMusicVolume(0.1f);
    }

	public void OnClickMinusSound()
	{
		ChangeSoundVolume(-0.1f);
	}

	private void ChangeSoundVolume(float val)
	{
		soundSlider.value += val;
        MasterAudio.MasterVolumeLevel = soundSlider.value;
		// Also sets NGUI's own sound volume so interface sounds follow the setting.
		NGUITools.soundVolume = soundSlider.value;
		PlayerPrefs.SetFloat("sound_volume", soundSlider.value);
	}
	
	public void OnClickPlusSound()
	{
		ChangeSoundVolume(0.1f);
	}
}
