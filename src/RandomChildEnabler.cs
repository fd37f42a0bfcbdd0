/*
 * Activates one randomly chosen child on Start, using a Random shared by every instance.
 */
using System;
using UnityEngine;

public class RandomChildEnabler : MonoBehaviour
{
    private static System.Random random = new System.Random();

    void Start()
    {
        transform.GetChild(random.Next(transform.childCount)).gameObject.SetActive(true);
    }
}
