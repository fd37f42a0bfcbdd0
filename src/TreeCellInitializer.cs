/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Supernova.Client;
using BridaFen.MVP;

public class TreeCellInitializer : MonoBehaviour 
{
}
