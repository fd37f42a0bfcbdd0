/*
 * Holds a highlight flag; particles start hidden and show only when ShowParticles is called with
 * the flag set.
 */
using UnityEngine;

public class RaidBossPlayerHighlight : MonoBehaviour {
    [SerializeField]
    private GameObject particles;

    public bool IsHighlighted { get; set; }

    void Awake()
    {
        particles.SetActive(false);
    }

    public void ShowParticles()
    {
        this.particles.SetActive(IsHighlighted);
    }
}
