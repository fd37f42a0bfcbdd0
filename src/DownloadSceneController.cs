/*
 * First-run download screen: it plays the home music, shows the title and a showcase of intro and
 * download characters from master data, and preloads the required non-embedded asset bundles while
 * reporting percent progress, then reveals a start button. A model change starts Init, which
 * prepares the showcase and then starts StartDownload. The showcase's fade-in event calls
 * OnCharacterFadeInStart, which fills the labels for the character coming into view. Pressing
 * start stops the showcase and replaces this scene with the model's next scene.
 */
using BridaFen.Common;
using BridaFen.MVP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class DownloadSceneController : BBView
{
    public RarityComponent rarityContainer;
    public InteractiveCharacterShowcase showcase;

    public Text nameLabel;
    public Text subnameLabel;
    public Text bioLabel;
    public Text titleLabel;
    public Text descLabel;

    public GameObject button;
    public SliderWrapper progressBar;

    DownloadSceneModel model;
    /// <summary>
    /// Intro text keyed by character id; an entry here switches the fade-in display to text only
    /// for that character.
    /// </summary>
    Dictionary<int, string> overriddenCharDescriptions = new Dictionary<int, string>();

    public override void Awake()
    {
        nameLabel.text = string.Empty;
        subnameLabel.text = string.Empty;
        bioLabel.text = string.Empty;
        titleLabel.text = string.Empty;
        updateProgress(0);
        button.SetActive(false);
        base.Awake();
    }

    protected override void SceneController_OnModelChanged()
    {
        model = sceneModel as DownloadSceneModel;
        showcase.onFadeInStart += OnCharacterFadeInStart;
        StartCoroutine(Init());
    }

    public IEnumerator Init()
    {
        // Start in-game BGM.
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);

		// Only the first InitDownload entry is used, so master data must hold at least one.
		InitDownload download = SuperNovaModelManager.Instance.Get<MasterData>().InitDownload[0];
		List<int> characters = download.Characters;
        titleLabel.text = download.Title;

        // Intro characters come first, followed by the download's characters, all built with the
        // same extra arguments 0 and -1.
        List<CharacterStats> stats = GetTutorialCharacterStats();
        foreach (int character in characters)
        {
            stats.Add(new CharacterStats(character, 0, -1));
        }
        // Only the first character is predownloaded before the showcase starts, so the list must
        // not be empty; after it is removed, the rest are predownloaded without waiting.
        yield return StartCoroutine(showcase.Predownload(new CharacterStats[] { stats[0] }));
        yield return StartCoroutine(showcase.Init(stats.ToArray()));
        stats.RemoveAt(0);
        var statArray = stats.ToArray();
        StartCoroutine(showcase.Predownload(statArray));
		// Waits one frame before starting the asset download.
		yield return 0;
		StartCoroutine(StartDownload());
    }

    private List<CharacterStats> GetTutorialCharacterStats()
    {
        List<CharacterStats> stats = new List<CharacterStats>();
        try
        {
            // Keys are numbered from 1 and read until either the character key or its localized
            // text is missing: if entries 1 and 2 exist but 3 is absent, two stats are returned.
            int i = 1;
            while (true)
            {
                string valueStr = KeyValue.GetValue("intro_character_" + i, null);
                string descriptionKey = string.Concat("intro_text_", i);
                string desc = BBLocalization.Get(descriptionKey, null);
                if (valueStr == null || desc == null)
                {
                    break;
                }
                else
                {
                    int id = Convert.ToInt32(valueStr);
                    CharacterStats stat = new CharacterStats(id, 0, -1);
                    stats.Add(stat);
                    this.overriddenCharDescriptions.Add(id, desc);
                }
                i++;
            }
        }
        catch (FormatException) { }
        catch (OverflowException) { }
        return stats;
    }

    public void OnStartClick()
    {
        showcase.StopAllCoroutines();
		showcase.enabled = false;
        button.SetActive(false);
        Log.Warning("Next scene is {0}", this.model.nextScene);
        Singleton<MVPStack>.Instance.Push(new Scene(this.model.nextScene), StackBehaviour.Replace);
    }

    IEnumerator StartDownload()
    {
        MasterData masterData = SuperNovaModelManager.Instance.Get<MasterData>();
        var paths = masterData.InitRequiredAssetsNotEmbedded;
        bool isDone = false;
        bool hasErrors = false;
        // Completion is signalled the same way on failure; errors are noted for the check below.
        yield return StartCoroutine(Singleton<AssetBundleManager>.Instance.PreloadAssets(paths, updateProgress, (errors) => {
            hasErrors = errors != null && errors.Any();
            isDone = true;
        }));

        while (!isDone)
        {
            yield return null;
        }

        // Recorded only after the preload callback has run without errors, so a failed download
        // is offered again at the next launch.
        if (!hasErrors)
        {
            BBPrefs.UpdateInitDownloadVersion();
        }
        progressBar.SetValues(0, 1, 1);
        descLabel.text = BBLocalization.Get("ui_download_complete");
        button.SetActive(true);
    }

    private void updateProgress(float progress)
    {
        // Values at or above 1 are left to StartDownload, which sets the full bar and the
        // completion text; below that, 0.4567 shows as 45.7%.
        if (progress >= 1f) {
            return;
        }
        progressBar.SetValues(0, 1, progress);
        descLabel.text = string.Format("{0}%", (progress * 100f).ToString("F1"));
    }

    private void OnCharacterFadeInStart(IGamerCharacterStats stats)
    {
        // The character is looked up in master data even when its text is overridden, so every
        // showcase id must exist there.
        Character character = SuperNovaModelManager.Instance.Get<MasterData>().Character[stats.Id];
        bool overridden = this.overriddenCharDescriptions.ContainsKey(stats.Id);
        string description = overridden ? overriddenCharDescriptions[stats.Id] : character.Description;
        this.nameLabel.enabled = !overridden;
        this.subnameLabel.enabled = !overridden;
        this.rarityContainer.enabled = !overridden;
        if (!overridden)
        {
            this.nameLabel.text = character.Name;
            this.subnameLabel.text = character.SecondaryTitle;
            this.rarityContainer.Init(character.Rarity, character.EvolutionSteps);
        }
        this.bioLabel.text = description;
    }
}
