/*
 * Sets the required sibling Text to the localized string for key at Start and on every
 * SetTextFromKey call.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedTextController : MonoBehaviour
{
    public string key;

    void Start ()
    {
        SetTextFromKey (key);
    }

    public void SetTextFromKey (string key)
    {
        this.key = key;
        GetComponent<Text> ().text = BBLocalization.Get (key);
    }
}
