using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A radial bar: the filled image shows a value from 0 to 1.
/// </summary>
public class CircularProgressBar : MonoBehaviour
{
    public Image fillImage;

    public void SetValue(float value)
    {
        fillImage.fillAmount = Mathf.Clamp01(value);
    }
}
