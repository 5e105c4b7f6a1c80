/*
 * Plays particle slot i if filled; PlayerMovement uses slots 1 and 2 for jumps.
 */
using UnityEngine;

public class ParticlePlayer : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem[] fxes;
    
    public void PlayFX(int i)
    {
        if (fxes[i] != null)
        {
            fxes[i].Play();
        }
    }
}
