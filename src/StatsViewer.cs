/*
 * Shows statistics on a UI Text and spawns the stats overlay. StatViewerBase counts frames, and
 * once sampleCount is reached it prints Value with no decimals plus a suffix, recolors the text
 * from thresholds and starts a new window. Subclasses supply the virtual values. StatsViewer
 * instantiates the "GameStats" prefab under itself and toggles it through Show.
 */
using UnityEngine;
using UnityEngine.UI;

using BridaFen.MVP;

[RequireComponent(typeof(Text))]
public class StatViewerBase : MonoBehaviour
{
	#region Fields

    /// <summary>
    /// Threshold entry: the text takes color when the shown value is strictly greater than value.
    /// </summary>
    [System.Serializable]
    public struct ColorChange {
        public float value;
        public Color color;
    }

    [SerializeField]
    private string suffix;

    [SerializeField]
    private ColorChange[] colorUpdates;

    protected Text text;
    protected int currentSample;
    protected float timeAccum;

    protected float lowestValue;

	#endregion

    #region Properties

    /// <summary>
    /// Frames per refresh; with the base value 0 the display refreshes every frame.
    /// </summary>
    protected virtual int sampleCount { get { return 0; } }
    public virtual float Value { get { return 1f; } }
    public virtual float CurrentValueInFrame { get { return 1f; } }

	#endregion

	#region Mono

	private void Awake()
	{
        text = GetComponent<Text>();
	}

    protected virtual void Update()
    {
        ++currentSample;
        timeAccum += Time.deltaTime;

        if(currentSample >= sampleCount)   
        {
            float value = Value;

            text.text = string.Format("{0:F0} {1}", value, suffix);

            Color c = text.color;
            // Each match overwrites c in array order, so the last matching entry wins rather than
            // the highest threshold; with no match the color stays as it was.
            if(colorUpdates != null && colorUpdates.Length > 0) {
                foreach(var item in colorUpdates) {
                    if(value > item.value) {
                        c = item.color;
                    }
                }
            }
            text.color = c;

            // Reset before the block below runs, so each window's minimum starts with this frame's
            // value.
            lowestValue = float.MaxValue;
            currentSample = 0;
            timeAccum = 0;
        }

        {
            var value = CurrentValueInFrame;
            if(value < lowestValue) {
                lowestValue = value;
            }
        }
    }
	#endregion
}

public class StatsViewer : Singleton<StatsViewer>
{
    #region Fields

    /// <summary>
    /// Static, so it is shared by all instances; it is assigned only when the prefab loads.
    /// </summary>
    static GameObject stats;
	#endregion

	#region Mono

	private void Awake()
	{

        GameObject resource = Resources.Load("GameStats") as GameObject;

        if (resource != null)
        {
			stats = GameObject.Instantiate(resource);
            stats.name = "GameStats";
            stats.transform.SetParent(transform);
            stats.transform.localScale = Vector3.one;
        }
	}

	#endregion

	#region Local Methods

    public void Show(bool show)
    {
        stats.SetActive(show);
    }

	#endregion
}
