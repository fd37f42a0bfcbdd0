/*
 * Declares a component that needs an InputField on its GameObject and has no members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using BridaFen.MVP;

[RequireComponent(typeof(InputField))]
public class InputFieldFixer : MonoBehaviour
{
}
