using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a unit's health on a UI slider.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Slider slider;

    public void setMaxHealth(int health)
    {
        slider.maxValue = health;
        slider.value = health;
    }

    public void setHealth(int health)
    {
        slider.value = health;
    }
}
