/*
 * Counts collected keys, shows them as keys/maxKeys, for example 2/3, and activates the exit door
 * when the count equals maxKeys.
 */
using TMPro;
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public static LevelController instance;

    public int keys;
    public int maxKeys;

    [SerializeField]
    private GameObject door;
    [SerializeField]
    private TMP_Text text;

    private void Start()
    {
        instance = this;
    }

    private void Update()
    {
        text.text = keys + "/" + maxKeys;

        if (keys == maxKeys)
        {
            door.SetActive(true);
        }
    }
}
