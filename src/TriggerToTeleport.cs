/*
 * Moves the entering player to pos, plays a particle system on pos's first child if it has one,
 * and plays sfx.
 */
using UnityEngine;

public class TriggerToTeleport : MonoBehaviour
{
    [SerializeField]
    private Transform pos;
    [SerializeField]
    private Sound sfx;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.transform.position = pos.position;

            if(pos.GetChild(0).GetComponent<ParticleSystem>() != null)
            {
                pos.GetChild(0).GetComponent<ParticleSystem>().Play();
            }

            AudioManager.instance.PlaySFX(sfx);
        }
    }
}
