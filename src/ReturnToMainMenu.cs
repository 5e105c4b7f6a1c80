/*
 * Loads scene 0, the main menu, on Space or via OK.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ReturnToMainMenu : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            OK();
        }
    }

    public void OK()
    {
        SceneManager.LoadScene(0);
    }
}
