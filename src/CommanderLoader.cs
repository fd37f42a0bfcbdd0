/*
 * Fills a commander card: it sets the race background and the character id, writes the
 * rarity-prefixed name in its rarity color, shows the stars and the normal or featured frame, and
 * can render the 3D character into a RawImage through a temporary render texture. ProcessLoad runs
 * these steps in order. It sets up the data, then the UI, then starts the camera when
 * loadCommander is set, then starts an optional timed shutdown of the 3D parts, and finally starts
 * a coroutine that pushes the background meshes back. Awake must run before InitCharacter3DCamera
 * so that cameraUpdater exists. The renderTextureCreated and createdTexture fields track the
 * temporary texture so that OnDestroy can release it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CommanderLoader : BaseCommanderLoader
{
	//3D Character components
	[SerializeField] private bool featured;
	[SerializeField]
	[Header("3D Character Components")]
	protected bool loadCommander;
	[SerializeField]
	protected Core.UIBackgroundLayer bgProxy;
	[SerializeField]
	protected CharacterProxy characterProxy;
	[SerializeField]
	protected Resolution resolution;
	[SerializeField]
	protected Camera camera3D;
	[SerializeField]
	[Tooltip("0 Means no screenshot")]
	[Range(0f, 10f)]
	protected float timeoutToScreenShot;

	//UI element ref
	[SerializeField]
	[Header("UI Element References")]
	protected Text nameLabel;
	[SerializeField]
	protected RawImage characterRawImage;
	[SerializeField]
	protected RarityColorConfig rarityColorsConfig;
	[SerializeField]
	protected RarityStarController rarityStarController;

	[Header("Character Frames")]
	[SerializeField]
	protected GameObject normalFrameContainer;
	[SerializeField]
	protected GameObject featuredFrameContainer;

	private ManualCameraUpdater cameraUpdater;
	/// <summary>
	/// Set by InitCharacter3DCamera and cleared by TurnOff3DCharacterComponents; OnDestroy releases
	/// the camera's texture directly only while this is true.
	/// </summary>
	private bool renderTextureCreated = false;
	private RenderTexture createdTexture;

	/// <summary>
	/// Fallback used when a rarity has no entry in the color config, giving white name text.
	/// </summary>
	private readonly RarityColorConfig.Item defaultColorConfig = new RarityColorConfig.Item { NameTextColor = Color.white };
	private void Awake()
	{
		// camera3D is dereferenced here without a check, so it must be assigned; an existing
		// updater is reused rather than duplicated.
		cameraUpdater = camera3D.GetComponent<ManualCameraUpdater>();
		if (cameraUpdater == null)
		{
			cameraUpdater = camera3D.gameObject.AddComponent<ManualCameraUpdater>();
		}
	}

	protected override void ProcessLoad()
	{
		SetUpCommanderAndBG();
		SetUIElements();
		if (loadCommander)
		{
			InitCharacter3DCamera();
		}

		if (timeoutToScreenShot > 0)
		{
			StartCoroutine(WaitAndTakeScreenshot());
		}

		// Started in every case, whether or not loadCommander is set.
		StartCoroutine(WaitAndUpdateBgMesh());
	}

	IEnumerator WaitAndUpdateBgMesh()
	{
		// The prefab's renderers can only be read after the background has loaded.
		yield return StartCoroutine(bgProxy.bgProxy.WaitForLoad());

		// Passing true includes renderers on inactive children, so they are also moved back.
		var allRenderers = bgProxy.bgProxy.Prefab.GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer item in allRenderers)
		{
			item.sortingLayerName = "background";
			// Order -1 in the "background" layer draws these meshes behind renderers in that layer
			// that keep the default order 0.
			item.sortingOrder = -1;
		}
	}

	void SetUpCommanderAndBG()
	{
		if (loadCommander)
		{
			//Set BG
			if (bgProxy != null)
			{
				bgProxy.SetData(Core.UIBackgroundLayer.Type.Race, commanderInfo.Race);
			}

			//Set up commander
			if (characterProxy != null)
			{
				characterProxy.CharacterId = commanderId;
			}
		}
		else
		{
			// With no commander to show, the camera, background and character objects are
			// disabled.
			TurnOff3DCharacterComponents();
		}
	}

	void SetUIElements()
	{
		if (nameLabel != null)
		{
			// The label is the rarity string built from rarity and evolution steps, then a space,
			// then the name.
			nameLabel.text = string.Format("{0} {1}", Const.GetRarityString(commanderInfo.Rarity, commanderInfo.EvolutionSteps), commanderInfo.Name);

			if (rarityColorsConfig != null)
			{
				nameLabel.color = rarityColorsConfig.configsDict.TryGetValue(commanderInfo.Rarity, defaultColorConfig).NameTextColor;
			}
		}

		if (rarityStarController != null)
		{
			rarityStarController.SetRarity(Const.ProductType.Character, commanderInfo.Id);
		}

		if (normalFrameContainer != null)
		{
			// Exactly one frame is active, chosen by featured.
			normalFrameContainer.SetActive(!featured);
		}

		if (featuredFrameContainer != null)
		{
			featuredFrameContainer.SetActive(featured);
		}
	}

	IEnumerator WaitAndTakeScreenshot()
	{
		if (characterProxy != null)
		{
			// The countdown starts only after the character has loaded, so the delay counts from
			// load time.
			yield return StartCoroutine(characterProxy.WaitForLoad());
		}


		//normal take
		yield return new WaitForSeconds(timeoutToScreenShot);

		// After the delay the 3D objects are disabled; the RawImage keeps its reference to the
		// texture.
		TurnOff3DCharacterComponents();
	}

	[ContextMenu("Init 3D Camera")]
	void InitCharacter3DCamera()
	{
		//Sanity check
		if (camera3D == null || cameraUpdater == null || characterRawImage == null || bgProxy == null || bgProxy.bgProxy == null || characterProxy == null)
		{
			Log.Error(this, "Unable to init 3D Camera. Some components are missing");
			return;
		}

		//Prepare camera
		cameraUpdater.TargetTransform = characterProxy.gameObject.transform;

		// -1 sets every bit, so all layers are rendered.
		camera3D.cullingMask = -1;
		if (camera3D.clearFlags != CameraClearFlags.SolidColor)
		{
			// An existing solid clear color is kept; only other clear modes are switched to solid
			// blue.
			camera3D.clearFlags = CameraClearFlags.SolidColor;
			camera3D.backgroundColor = Color.blue;
		}

		camera3D.farClipPlane = 500f;
		camera3D.nearClipPlane = -500f;

		//Prepare render texture
		var format = GetSupportedRendertextureFormat();
		// The texture has no depth buffer, and its size comes from resolution, whose fields are
		// limited to 0–1024 in the inspector.
		camera3D.targetTexture = RenderTexture.GetTemporary(resolution.width, resolution.height, 0, format);
		// A second reference is kept so the texture can still be released after the camera's
		// target is cleared.
		createdTexture = camera3D.targetTexture;
		camera3D.targetTexture.wrapMode = TextureWrapMode.Clamp;
		camera3D.targetTexture.anisoLevel = 0;
		camera3D.targetTexture.filterMode = FilterMode.Bilinear;
		camera3D.targetTexture.generateMips = false;

		characterRawImage.texture = camera3D.targetTexture;

		//Turn on camera and render
		bgProxy.bgProxy.gameObject.SetActive(true);
		characterProxy.gameObject.SetActive(true);
		camera3D.gameObject.SetActive(true);

		renderTextureCreated = true;
	}

	RenderTextureFormat GetSupportedRendertextureFormat()
	{
		// The formats are tried in order: 16-bit RGB565 without alpha, then ARGB4444, then ARGB32,
		// and finally Default.
		if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565))
		{
			return RenderTextureFormat.RGB565;
		}
		else if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB4444))
		{
			return RenderTextureFormat.ARGB4444;
		}
		else if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB32))
		{
			return RenderTextureFormat.ARGB32;
		}

		return RenderTextureFormat.Default;
	}

	[ContextMenu("Turn Off 3D Character Components")]
	void TurnOff3DCharacterComponents()
	{
		//Sanity check
		if (camera3D == null || bgProxy == null || bgProxy.bgProxy == null || characterProxy == null)
		{
			Log.Error(this, "Unable to turn off 3D Character and components. Some elements are missing");
			return;
		}

		//Turn off camera and render
		camera3D.gameObject.SetActive(false);
		// This only unassigns the texture; createdTexture still holds it for OnDestroy to release.
		camera3D.targetTexture = null;

		bgProxy.bgProxy.gameObject.SetActive(false);
		characterProxy.gameObject.SetActive(false);

		renderTextureCreated = false;
	}

	void OnDestroy()
	{
		if (this != null && camera3D != null && camera3D.targetTexture != null)
		{
			var oldRT = camera3D.targetTexture;
			camera3D.targetTexture = null;

			characterRawImage.texture = null;

			if (renderTextureCreated)
			{
				// createdTexture is cleared after the release so that the second block does not
				// release the same texture again.
				RenderTexture.ReleaseTemporary(oldRT);
				createdTexture = null;
			}
		}

		// Covers a texture that TurnOff3DCharacterComponents detached from the camera but that was
		// never released.
		if (createdTexture != null)
		{
			if (characterRawImage != null)
			{
				characterRawImage.texture = null;
			}

			RenderTexture.ReleaseTemporary(createdTexture);
			createdTexture = null;
		}
	}

	[System.Serializable]
	public struct Resolution
	{
		[Range(0f, 1024f)]
		public int width;
		[Range(0f, 1024f)]
		public int height;
	}
}
