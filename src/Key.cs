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

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The key is destroyed right after, so each key counts once.
        LevelController.instance.keys++;

        Instantiate(fx, transform.position, Quaternion.identity);
        Instantiate(popup, FindObjectOfType<PlayerMovement>().transform.position, Quaternion.identity);

        // sfx needs at least one entry.
        AudioManager.instance.PlaySFX(sfx[Random.Range(0, sfx.Length)]);
        Destroy(gameObject);
    }
}
