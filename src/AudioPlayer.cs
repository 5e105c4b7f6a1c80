/*
 * Plays a random sound from an index-selected group through AudioManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    [SerializeField]
    private List<SoundList> sfxs = new List<SoundList>();

    public void PlaySfx(int i)
    {
        // Integer Random.Range excludes its upper bound, so a group of 3 yields index 0, 1 or 2.
        AudioManager.instance.PlaySFX(sfxs[i].sounds[Random.Range(0, sfxs[i].sounds.Count)]);
    }
}
