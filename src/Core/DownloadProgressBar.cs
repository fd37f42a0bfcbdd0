/*
 * Shows a download fraction from 0 to 1 on an attached progress bar and as a percentage label.
 */
using UnityEngine;

namespace Core
{
    [RequireComponent(typeof (UIProgressBar))]
    public class DownloadProgressBar : MonoBehaviour
    {
        public UILabel progressLabel;
        UIProgressBar progressBar;
        float curValue = -1;

        public void Start()
        {
            progressBar = GetComponent<UIProgressBar>();
        }

        public void SetValue(float value)
        {
            if (curValue == value)
            {
                return;
            }

            // Example: 0.12345 gives FloorToInt(123.45)=123, then 12.3, shown as "12.3%". The
            // value is floored to one decimal, never rounded up.
            float percentage = Mathf.FloorToInt(1000 * value) / 10f;
            progressLabel.text = string.Format("{0}%", percentage.ToString("F1"));
            progressBar.value = value;
        }

    }
}
