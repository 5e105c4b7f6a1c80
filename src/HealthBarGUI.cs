/*
 * Two-slider health bar: hpSlider jumps to hp each frame while placeholderSlider eases after it,
 * leaving a shrinking band that shows recent damage. PlayerStats writes maxHp in Awake, before
 * this Start, and hp every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarGUI : MonoBehaviour
{
    [HideInInspector]
    public int maxHp;
    [HideInInspector]
    public int hp;
    [HideInInspector]
    public bool change;

    public Slider hpSlider;
    [SerializeField]
    private Slider placeholderSlider;

    private void Start()
    {
        hpSlider.wholeNumbers = false;
        hpSlider.maxValue = maxHp;
        hpSlider.minValue = 0;
        hpSlider.value = maxHp;
        
        // Fractional values let the placeholder hold its in-between eased values.
        placeholderSlider.wholeNumbers = false;
        placeholderSlider.maxValue = maxHp;
        placeholderSlider.minValue = 0;
        placeholderSlider.value = maxHp;
    }

    private void Update()
    {
        hpSlider.value = hp;

        if(placeholderSlider.value != hpSlider.value)
        {
            placeholderSlider.value = Mathf.Lerp(placeholderSlider.value, hpSlider.value, Time.deltaTime * 10);
        }
    }
}
