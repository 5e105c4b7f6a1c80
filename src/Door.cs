/*
 * Scene exit: the player entering starts the transition animation and a sound, then build index
 * room loads after one second.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Door : MonoBehaviour
{
    public int room;
    public bool endGame;

    [SerializeField]
    private Animator transition;
    [SerializeField]
    private Sound sfx;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            transition.enabled = true;

            // The delay gives the transition time to play.
            Invoke(nameof(NextRoom), 1f);

            AudioManager.instance.PlaySFX(sfx);
        }
    }

    private void NextRoom()
    {
        SceneManager.LoadScene(room);
    }
}
