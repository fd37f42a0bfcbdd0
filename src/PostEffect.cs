/*
 * Blits each rendered camera image through mat before display.
 */
using UnityEngine;

public class PostEffect : MonoBehaviour
{
	public Material mat;

	void OnRenderImage(RenderTexture src, RenderTexture dest)
	{
		Graphics.Blit(src, dest, mat);
	}
}
