/*
 * Main menu and settings backed by PlayerPrefs ints that AudioManager and InGameSetting read
 * during play. On start each Check method loads the stored value into its toggle, or on first run
 * writes a default: sound on, fullscreen on, post-processing on. The Toggle methods write a
 * toggle's new state back.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject mainMenu, setting;
    [SerializeField]
    private Toggle musicToggle, sfxToggle, fullscreenToggle, postProcessingToggle;

    private void Start()
    {
        CheckMusic();
        CheckSFX();
        CheckFullscreen();
        CheckPostProcessing();
    }

    public void ToggleSetting()
    {
        // Flipping both panels swaps them as long as exactly one starts active.
        mainMenu.SetActive(!mainMenu.activeSelf);
        setting.SetActive(!setting.activeSelf);
    }

    private void CheckMusic()
    {
        if (PlayerPrefs.HasKey("Music"))
        {
            int i = PlayerPrefs.GetInt("Music");
            // The music and SFX toggles mean mute: stored 1 is full volume with the toggle off,
            // stored 0 is silence with it on, because AudioManager uses the value as a volume
            // multiplier.
            musicToggle.isOn = (i==1)? false : true;
        }

        else
        {
            PlayerPrefs.SetInt("Music", 1);
            musicToggle.isOn = false;
        }
    }

    public void ToggleMusic(bool isOn)
    {
        PlayerPrefs.SetInt("Music", (isOn)? 0 : 1);
    }

    private void CheckSFX()
    {
        if (PlayerPrefs.HasKey("SFX"))
        {
            int i = PlayerPrefs.GetInt("SFX");
            sfxToggle.isOn = (i == 1) ? false : true;
        }

        else
        {
            PlayerPrefs.SetInt("SFX", 1);
            sfxToggle.isOn = false;
        }
    }

    public void ToggleSFX(bool isOn)
    {
        PlayerPrefs.SetInt("SFX", (isOn) ? 0 : 1);
    }

    private void CheckFullscreen()
    {
        if (PlayerPrefs.HasKey("Fullscreen"))
        {
            int i = PlayerPrefs.GetInt("Fullscreen");
            fullscreenToggle.isOn = (i == 1) ? true : false;
            // Fullscreen is applied right away; the other settings act when read during play.
            Screen.fullScreen = (i == 1) ? true : false;
        }

        else
        {
            PlayerPrefs.SetInt("Fullscreen", 1);
            fullscreenToggle.isOn = true;
            Screen.fullScreen = true;
        }
    }

    public void ToggleFullscreen(bool isOn)
    {
        PlayerPrefs.SetInt("Fullscreen", (isOn) ? 1 : 0);
       Screen.fullScreen = isOn;
    }

    private void CheckPostProcessing()
    {
        if (PlayerPrefs.HasKey("PostProcessing"))
        {
            int i = PlayerPrefs.GetInt("PostProcessing");
            postProcessingToggle.isOn = (i == 1)? true : false;
        }
        else
        {
            PlayerPrefs.SetInt("PostProcessing", 1);
            postProcessingToggle.isOn = true;
        }
    }

    public void TogglePostProcessing(bool isOn)
    {
        PlayerPrefs.SetInt("PostProcessing", (isOn) ? 1 : 0);
    }

    public void Play()
    {
        SceneManager.LoadScene(1);
    }
}
