using UnityEngine;
using UnityEngine.UI;
using SELLEVAN.Bank;
using BridaFen.Supernova.Client;
using BridaFen.Vellenex.Utilities;
using BridaFen.MVP;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class TreeCellInitializer : MonoBehaviour 
{
}
