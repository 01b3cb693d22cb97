/*
 * Plays a given clip through the shared AudioManager at volume 1, with no pitch variation.
 */
using UnityEngine;

public class AnimEvent_PlaySound : MonoBehaviour
{
    public void PlaySound( AudioClip clip )
    {
        Singleton<AudioManager>.Instance.PlaySound( clip, 1.0f );
    }
}
