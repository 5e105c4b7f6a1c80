/*
 * One-shot switch: the first collider of any tag to enter toggles _object's first child, plays a
 * particle system on its second child with activeSfx if it has one, swaps this sprite and plays a
 * random fx sound.
 */
using UnityEngine;

public class TriggerToActive : MonoBehaviour
{
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private GameObject _object;
    [Space]
    [SerializeField]
    private Sound[] fx;
    [SerializeField]
    private Sound activeSfx;

    private bool isTriggered;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isTriggered)
        {
            _object.transform.GetChild(0).gameObject.SetActive(!_object.transform.GetChild(0).gameObject.activeSelf);

            if (_object.transform.GetChild(1).GetComponent<ParticleSystem>() != null)
            {
                _object.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                AudioManager.instance.PlaySFX(activeSfx);
            }


            GetComponent<SpriteRenderer>().sprite = sprite;
            isTriggered = true;

            AudioManager.instance.PlaySFX(fx[Random.Range(0, fx.Length)]);
        }
    }
}
