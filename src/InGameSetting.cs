/*
 * In-level pause: each frame it applies the PostProcessing pref to pp, and Escape switches between
 * Pause and Play depending on whether the pause menu is showing.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class InGameSetting : MonoBehaviour
{
    [SerializeField]
    private GameObject pp;
    [SerializeField]
    private GameObject pauseMenu;

    private void Update()
    {
        pp.SetActive((PlayerPrefs.GetInt("PostProcessing") == 1) ? true : false);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!pauseMenu.activeSelf)
            {
                Pause();
            }

            else
            {
                Play();
            }
        }
    }

    private void Pause()
    {
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
        // Input is still read at timeScale 0, so the launcher is switched off to stop throws.
        HatLauncher.instance.enabled = false;
    }

    public void Play()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1;
        HatLauncher.instance.enabled = true;
    }

    public void MainMenu()
    {
        // timeScale is global and outlives scene loads, so it is reset before leaving.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
}
