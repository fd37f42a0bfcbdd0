using UnityEngine;

/// <summary>
/// The flat plane the fog of war is drawn on: its size (width along x, length along y) in world
/// units, which FogOfWar2D divides into tiles.
/// </summary>
public class CreatePlaneScript : MonoBehaviour
{
	public float width = 1.0f;
	public float length = 1.0f;
}
