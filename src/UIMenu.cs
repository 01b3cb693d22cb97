/*
 * Shows or hides its own GameObject and tracks the state in myActiveStatus, so each ToggleActive
 * flips it and Close hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UIMenu : MonoBehaviour
{
	bool myActiveStatus { get; set; }

	/// <summary>
	/// Assumes the menu starts visible, so the first toggle hides it.
	/// </summary>
	public void Awake()
	{
		myActiveStatus = true;
	}

	public virtual void ToggleActive()
	{
		Singleton<AudioManager>.Instance.PlaySound(SoundGlobals.SoundType.BUTTON_PRESS, 1.0f);

		if (myActiveStatus)
		{
			gameObject.SetActive(false);
			myActiveStatus = false;
		}
		else
		{
			gameObject.SetActive(true);
			myActiveStatus = true;
		}
	}
	
	public virtual void Close()
	{
		Singleton<AudioManager>.Instance.PlaySound(SoundGlobals.SoundType.BUTTON_PRESS, 1.0f, 0.1f);
		gameObject.SetActive(false);
		myActiveStatus = false;
	}
}
