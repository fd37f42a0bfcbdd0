/*
 * Drives an NGUI progress bar either instantly or as a timed tween, hiding the foreground widget
 * whenever the value is zero or below, and runs a particle effect while the value animates. Awake
 * collects the particle systems, then turns emission off and deactivates the effect; UpdateValue
 * turns it on for the tween and off again at the end.
 */
using UnityEngine;
using System.Collections;

public class BBProgressBar : MonoBehaviour
{
    public UIProgressBar progressBar;
    public GameObject particle;
    public UILabel capturePercentage;

    private ParticleSystem[] particleSystems;

	// Use this for initialization
	void Awake () 
	{
        if (particle != null)
        {
            // Activated first because GetComponentsInChildren skips inactive children by default.
            particle.SetActive(true);
            particleSystems = particle.GetComponentsInChildren<ParticleSystem>();
            EnableParticleEmission(false, false);
        }
	}

    void Start () {
    }
	
    void Update () {
	}

    public IEnumerator UpdateValue(float newValue, float duration)
    {
        float oldValue = progressBar.value;

        // Exact equality returns early, so no particles play for an unchanged value.
        if (newValue == oldValue)
        {
            yield break;
        }

        EnableParticleEmission (true, true);
        
        float timeElapsed = 0.0f;

        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            // Mathf.Lerp clamps t, so the last frame lands exactly on newValue; old 0.2, new 0.6
            // and duration 2 read 0.4 at one second. With duration zero or less the loop never
            // runs and the bar keeps its old value.
            float value = Mathf.Lerp (oldValue, newValue, timeElapsed / duration);
            progressBar.value = value;

            if (value <= 0.0f)
            {
                SetAlpha (0.0f);
            }
            else
            {
                SetAlpha (1.0f);
            }

            yield return null;
        }

        EnableParticleEmission (false, false);
    }

    public void SetValue(float value)
    {
        progressBar.value = value;

        if (value <= 0.0f)
        {
            SetAlpha (0.0f);
        }
        else
        {
            SetAlpha (1.0f);
        }
    }

    public void SetAlpha(float alpha)
    {
        progressBar.foregroundWidget.alpha = alpha;
    }

    public void EnableParticleEmission(bool enable, bool isImmediate)
    {
        if (particleSystems != null)
        {
            foreach (ParticleSystem particleSystem in particleSystems)
            {
                particleSystem.enableEmission = enable;
            }
        }

        // isImmediate also switches the whole particle object, so particles already emitted vanish
        // at once instead of fading out.
        if (isImmediate && particle != null)
        {
            particle.SetActive (enable);
        }
    }
}
