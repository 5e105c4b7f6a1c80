/*
 * Collectible key: the player's first touch adds one to LevelController's count, spawns an effect
 * and a popup at the player, plays a random sound and removes the key.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    [SerializeField]
    private GameObject fx;
    [SerializeField]
    private GameObject popup;
    [Space]
    [SerializeField]
    private Sound[] sfx;

    private bool collected;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Destroy waits for the frame's end, so the flag keeps a key from counting twice.
        if (collected || !other.CompareTag("Player"))
        {
            return;
        }
        collected = true;
        // LevelController shows the exit door once this equals maxKeys.
        LevelController.instance.keys++;

        Instantiate(fx, transform.position, Quaternion.identity);
        Instantiate(popup, FindObjectOfType<PlayerMovement>().transform.position, Quaternion.identity);

        AudioManager.instance.PlaySFX(sfx[Random.Range(0, sfx.Length)]);
        Destroy(gameObject);
    }
}
