/*
 * Builds the gacha list screen. It uses the response held by the model, or else requests "/gacha"
 * and waits for the reply. The available gachas are grouped by their master-data group and sorted.
 * All cell prefabs are preloaded behind a loading popup. Then a titled separator and its cells are
 * added for each group. Cells are created asynchronously from asset bundles, and clicking one
 * opens the gacha scene for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;
using UnityEngine.UI;

public class GachaListSceneController : SceneController<GachaListModel>
{
	/// <summary>
	/// Pairs a server gacha with its master-data detail, which supplies the group id and the order
	/// within the group.
	/// </summary>
	public class GachaInfo
	{
		public Gacha gacha;
		public ThriftMasterData.GachaDetail gachaDetail;

		public GachaInfo(Gacha gacha, ThriftMasterData.GachaDetail detail)
		{
			this.gacha = gacha;
			this.gachaDetail = detail;
		}

	}

	public class GroupedGacha
	{
		public int gachaGroupId;
		public List<GachaInfo> gachaInfoList = new List<GachaInfo>();

		public GroupedGacha(int groupId, List<GachaInfo> list)
		{
			gachaGroupId = groupId;
			this.gachaInfoList = list;
		}
	}

	public VerticalLayoutGroup mainLayout;
	public GameObject separatorPrefab;
	public GameObject gridPrefab;

	GachaResponse gachaResponse;

	protected override GachaListModel MakeDefaultModel()
	{
		return new GachaListModel();
	}

	protected override void SceneController_OnModelChanged()
	{
		Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);
		InitScene();
	}

	/// <summary>
	/// A model that already carries a response skips the network request.
	/// </summary>
	void InitScene()
	{
		if (model != null && model.GachaResponse != null)
		{
			gachaResponse = model.GachaResponse;
			StartCoroutine(SetupScreen());
		}
		else
		{
			StartCoroutine(GachaInit());
		}
	}

	IEnumerator GachaInit()
	{
		// Waits one frame before sending the request.
		yield return null;

		bool isRequestComplete = false;

		// The flag is set inside the response callback, and the loop below checks it once per
		// frame until the reply arrives.
		Singleton<BBRequest>.Instance.Get<SupernovaResponseData<GachaResponse>>("/gacha", response =>
		{
			isRequestComplete = true;

			gachaResponse = response.Result;
		}, true);

		while (!isRequestComplete)
		{
			yield return null;
		}

		yield return StartCoroutine(SetupScreen());
	}

	IEnumerator SetupScreen()
	{
		List<Gacha> availableGachas = (gachaResponse == null) ? null : gachaResponse.GetAvailableGachas();

		if (availableGachas != null)
		{
			// Clears cells from any earlier build so that rebuilding does not duplicate them.
			mainLayout.transform.DestroyChildren();

			List<GroupedGacha> groupedGachaResult = GroupAvailableGachas(availableGachas);

			List<string> assetBundleNameList = new List<string>();
			foreach (GroupedGacha gachaGroup in groupedGachaResult)
			{
				foreach (GachaInfo gachaInfo in gachaGroup.gachaInfoList)
				{
					// The path is the same one AddCell uses, so the later instantiation finds its
					// prefab already preloaded; gachas sharing a CellBgImageId add the same path
					// more than once.
					assetBundleNameList.Add(string.Format("Assets/AssetBundles/Gacha/List/{0}/listCell_ab.prefab", gachaInfo.gacha.CellBgImageId));
				}
			}

			// preload cell images.
			object loadingPopupObj = LoadingPopupManager.Show(0.5f);

			yield return StartCoroutine(Singleton<AssetBundleManager>.Instance.PreloadAssets(assetBundleNameList));

			LoadingPopupManager.Hide(loadingPopupObj);

			foreach (GroupedGacha gachaGroup in groupedGachaResult)
			{
				SetupGachaGroup(gachaGroup);
			}

			var refreshController = GetComponent<GachaRefreshController>();
			if (refreshController != null)
			{
				// Receives the ids of all available gachas, including any that
				// GroupAvailableGachas dropped for lacking a detail entry.
				refreshController.Setup(availableGachas.Select(g => g.Id).ToArray());
			}
		}

		yield return 0;
	}

	private void SetupGachaGroup(GroupedGacha gachaGroup)
	{
		// A group without a master-data entry gets no separator and no cells.
		ThriftMasterData.GachaGroup detail = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().GachaGroup.TryGetValue(gachaGroup.gachaGroupId);

		if (detail != null)
		{
			// Create separator
			AddSeparator(detail.Name);

			// add cell to mainLayout
			if (detail.Type == "group")
			{
				var gridParent = GameObject.Instantiate(gridPrefab);

				foreach (GachaInfo gachaInfo in gachaGroup.gachaInfoList)
				{
					AddCell(gridParent.transform, gachaInfo.gacha, false);
				}

				gridParent.transform.SetParent(mainLayout.transform);
				gridParent.transform.localScale = Vector3.one;
			}
			else
			{
				foreach (GachaInfo gachaInfo in gachaGroup.gachaInfoList)
				{
					var gridParent = new GameObject();
					gridParent.transform.SetParent(mainLayout.transform);
					gridParent.transform.localScale = Vector3.one;

					AddCell(gridParent.transform, gachaInfo.gacha, true);
				}
			}
		}
	}

	private void AddSeparator(string tipsName)
	{
		var separator = GameObject.Instantiate(separatorPrefab);
		separator.transform.SetParent(mainLayout.transform);
		separator.transform.localScale = Vector3.one;

		Text textComponent = separator.GetComponentInChildren<Text>();
		if (textComponent != null)
		{
			textComponent.text = tipsName;
		}

		TipsButton tipsButton = separator.GetComponentInChildren<TipsButton>();
		if (tipsButton != null)
		{
			// Example: a format of "tips_{0}" with the group name "Premium" gives the key
			// "tips_premium".
			string info = ThriftMasterData.KeyValue.GetValue("gacha_tips_key_format");
			if (!string.IsNullOrEmpty(info))
			{	// decide info query key from format and gacha group name.
				string queryKey = string.Format(info, tipsName.ToLower());
				tipsButton.SetInfoSource(queryKey);
			}
		}
	}

	/// <summary>
	/// Instantiation happens in a callback, so the cell is parented and set up only after the asset
	/// loads. With copyLayout, the cell's preferred size moves to the wrapper's new LayoutElement
	/// and the cell's own element is disabled. The cell is then stretched to fill the wrapper, so
	/// the main layout sizes the wrapper as it would have sized the cell.
	/// </summary>
	private void AddCell(Transform parent, Gacha gacha, bool copyLayout = false)
	{
		string assetBundleName = string.Format("Assets/AssetBundles/Gacha/List/{0}/listCell_ab.prefab", gacha.CellBgImageId);

		Log.Info("GachaListSceneController.AddCell - for {0}!", assetBundleName);

		Singleton<AssetBundleManager>.Instance.InstantiateAsset<GameObject>(assetBundleName, (listCell) =>
		{
			if (listCell != null)
			{
				listCell.transform.SetParent(parent);
				listCell.transform.localScale = Vector3.one;

				GachaListCell gachaListCell = listCell.GetComponent<GachaListCell>();
				gachaListCell.Gacha = gacha;
				gachaListCell.onButtonClick += OnCellClick;

				LayoutElement layout = listCell.GetComponent<LayoutElement>();
				if (copyLayout && layout != null)
				{
					var newLayoutElement = parent.gameObject.AddComponent<LayoutElement>();
					newLayoutElement.preferredWidth = layout.preferredWidth;
					newLayoutElement.preferredHeight = layout.preferredHeight;
					layout.enabled = false;

					RectTransform rectTransform = listCell.GetComponent<RectTransform>();
					rectTransform.anchorMin = Vector2.zero;
					rectTransform.anchorMax = Vector2.one;
					rectTransform.pivot = 0.5f * Vector2.one;
					rectTransform.offsetMin = Vector2.zero;
					rectTransform.offsetMax = Vector2.zero;
				}
			}
			else
			{
				Log.Error("GachaListSceneController.AddCell - listCell is null for {0}!", assetBundleName);
			}
		}, (error) =>
		{
			Log.Error("GachaListSceneController.AddCell - Something went wrong for {0}: {1}", assetBundleName, error);
		});
	}

	/// <summary>
	/// Gachas without a detail entry are dropped. Groups come out in ascending group id, and cells
	/// within a group in ascending OrderInGroup; List.Sort is unstable, so equal keys have no fixed
	/// order.
	/// </summary>
	private List<GroupedGacha> GroupAvailableGachas(List<Gacha> availableGachas)
	{
		Dictionary<int, List<GachaInfo>> result = new Dictionary<int, List<GachaInfo>>();

		foreach (Gacha gacha in availableGachas)
		{
			// Filter out gacha detail
			int gachaId = gacha.Id;
			ThriftMasterData.GachaDetail gachaDetail = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().GachaDetail.TryGetValue(gachaId);

			if (gachaDetail != null)
			{
				GachaInfo gachaInfo = new GachaInfo(gacha, gachaDetail);

				int groupId = gachaDetail.Group;
				if (!result.ContainsKey(groupId))
				{
					result.Add(groupId, new List<GachaInfo>());
				}
				result[groupId].Add(gachaInfo);
			}
		}

		// Sort gacha inside group
		List<GroupedGacha> sortedResult = new List<GroupedGacha>();

		foreach (var kvp in result)
		{
			kvp.Value.Sort((GachaInfo a, GachaInfo b) => { return a.gachaDetail.OrderInGroup.CompareTo(b.gachaDetail.OrderInGroup); });
			sortedResult.Add(new GroupedGacha(kvp.Key, kvp.Value));
		}

		sortedResult.Sort((GroupedGacha a, GroupedGacha b) => { return a.gachaGroupId.CompareTo(b.gachaGroupId); });
		return sortedResult;
	}

	private void OnCellClick(Gacha gacha)
	{
		StartCoroutine(SceneRouter.ToGachaScene(gacha, StackBehaviour.None));
	}
}
