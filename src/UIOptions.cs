/*
 * Options panel with three sliders. Start loads each saved value, and each change stores the
 * value, applies it and saves at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UIOptions : UIMenu
{
	public const string MUSIC_VOLUME = "MusicVolume";
	public const string SFX_VOLUME = "SFXVolume";
	public const string PLAYBACK_SPEED = "PlaybackSpeed";
	
	public Slider myMusicSlider;
	public Slider mySFXSlider;
	public Slider myPlaybackSpeed;

	void Start()
	{
		// Each setting falls back to 0.5 when nothing is stored.
		myMusicSlider.value = Singleton<PersistentData>.Instance.GetFloat(MUSIC_VOLUME, 0.5f);
		mySFXSlider.value = Singleton<PersistentData>.Instance.GetFloat(SFX_VOLUME, 0.5f);
		myPlaybackSpeed.value = Singleton<PersistentData>.Instance.GetFloat(PLAYBACK_SPEED, 0.5f);
	}
	
	public void OnMusicSliderChanged(float value)
	{
		Singleton<PersistentData>.Instance.Set(MUSIC_VOLUME, value);
		Singleton<AudioManager>.Instance.SetMusicGlobalVolume(value);
		Singleton<PersistentData>.Instance.Save();
		
	}
	
	public void OnSFXSliderChanged(float value)
	{
		Singleton<PersistentData>.Instance.Set(SFX_VOLUME, value);
		Singleton<AudioManager>.Instance.SetSFXGlobalVolume(value);
		Singleton<PersistentData>.Instance.Save();
	}
	
	public void OnPlaybackSliderChanged(float value)
	{
		Singleton<PersistentData>.Instance.Set(PLAYBACK_SPEED, value);
		// Speed is the slider value plus 0.5: a stored 0.5 gives a speed of 1.0, and 0 gives 0.5.
		Singleton<PageManager>.Instance.myPlaybackSpeed = 0.5f + value;
		Singleton<PersistentData>.Instance.Save();
	}
}
