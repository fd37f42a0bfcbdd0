/*
 * Looks up each material's shader again by its current name through Shader.Find and assigns the
 * result, across every Renderer, Image, RawImage and SkeletonAnimation under a target. The public
 * entry gathers the four component arrays and hands each non-empty array to an overload that walks
 * its materials. Each material ends in ReSetShaderIfAny, which skips null materials, null shaders
 * and empty names.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoReSetShadersOnMaterials
{
	public static void ReSetShadersIfAny( GameObject target )
	{
		// Passing true includes inactive children, so materials on disabled objects are reset as
		// well.
		Renderer[] renderers = target.GetComponentsInChildren< Renderer >( true );
		Image[] images = target.GetComponentsInChildren< Image >( true );
		RawImage[] rawImages = target.GetComponentsInChildren< RawImage >( true );
		SkeletonAnimation[] skeletons = target.GetComponentsInChildren< SkeletonAnimation >( true );

		if( skeletons != null && skeletons.Length > 0 )
		{
			ReSetShadersIfAny( skeletons );
		}

		if( renderers != null && renderers.Length > 0 )
		{
			ReSetShadersIfAny( renderers );
		}

		if( images != null && images.Length > 0 )
		{
			ReSetShadersIfAny( images );
		}

		if( rawImages != null && rawImages.Length > 0 )
		{
			ReSetShadersIfAny( rawImages );
		}
	}

	// Renderer 配下にある Material に shader を再設定
	private static void ReSetShadersIfAny( Renderer[] renderers )
	{
		foreach( Renderer renderer in renderers )
		{
			foreach( Material material in renderer.materials )
			{
				ReSetShaderIfAny( material );
			}
		}
	}

	// Image 配下にある Material に shader を再設定
	private static void ReSetShadersIfAny( MaskableGraphic[] images )
	{
		// Both the Image and RawImage arrays reach this overload, because both types derive from
		// MaskableGraphic.
		foreach( MaskableGraphic graphic in images )
		{
			ReSetShaderIfAny( graphic.material );
		}
	}

	// SkeletonAnimation 配下にある Material に shader を再設定
	private static void ReSetShadersIfAny( SkeletonAnimation[] skeletons )
	{
		foreach( SkeletonAnimation skeleton in skeletons )
		{
			foreach( Material material in skeleton.skeletonDataAsset.atlasAsset.materials )
			{
				ReSetShaderIfAny( material );
			}
		}
	}

	// 現在の Shader 名で検索をかけて再設定する。
	private static void ReSetShaderIfAny( Material thisMaterial )
	{
		if( thisMaterial == null || thisMaterial.shader == null )
		{
			return;
		}

		string shaderName = thisMaterial.shader.name;
		if( string.IsNullOrEmpty( shaderName ) )
		{
			return;
		}

		Shader foundShader = Shader.Find( shaderName );

		// Shader.Find returns null when no shader of that name is loaded, and the material then
		// keeps its current shader.
		if( foundShader != null )
		{
			thisMaterial.shader = foundShader;
		}
	}
}
