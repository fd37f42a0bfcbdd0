/*
 * Drives a commander screen whose one button evolves the commander while its Evo is below EvoMax
 * and absolves it otherwise. Initialize reads the scene model as AbsolveDetailModel and passes it
 * to the base class. It then fills the soul stats panel from the character's EvolveSoulId and
 * relabels the button when evolution applies. A click hides the button and posts the character id
 * to the server. The success callback re-runs Initialize and plays a cut-in; after an evolution it
 * also pushes the details scene for the evolved character.
 */
using System;
using System.Collections;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

public class AbsolveSceneController : CommanderSceneControllerBase
{
    public UIButton absolveButton;
    public EquipmentStatsInitializer soulStatsInitializer;
    public UILabel buttonLabel;
    public UILabel helpLabel;

    void Start()
    {
        Initialize();
        SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
    }

    private void Initialize()
    {
        // Expects the scene to be opened with an AbsolveDetailModel; with any other model the cast
        // gives null and the EvolveSoulId lookup below throws.
        AbsolveDetailModel model = sceneModel as AbsolveDetailModel;
        Initialize(model);

        int soulId = model.CharacterStats.Character.EvolveSoulId;
        SoulStats stats = new SoulStats(soulId);
        soulStatsInitializer.Initialize(stats);

        // Only the evolve case changes the labels; for absolve they keep the text the scene
        // already shows.
        if (character.Character.Evo < character.EvoMax)
        {
            buttonLabel.text = "Evolve";
            helpLabel.text = "This commander will be evolved";
        }
    }

    /// <summary>
    /// Raises the absolve click event.
    /// </summary>
    public void OnAbsolveClick()
    {
        // Hidden before the request so the same action is not posted twice; nothing in this class
        // shows it again.
        absolveButton.gameObject.SetActive(false);
        if (character.Character.Evo < character.EvoMax)
        {
            StartCoroutine(BBRequest.Post<SupernovaResponseData<EvolveResponse>>(
                                "/character/evolve", 
                                "{\"char_id\":" + character.Character.Id + "}",
                                (response) => {
                Debug.Log("Evolve success! Granted soul " + response.Result.SoulIdGranted + 
                          ". Character result: " + response.Result.CharacterResult.Type);
                StartCoroutine(ShowEvolutionResult(character.Character.Id, 
                                                   response.Result.CharacterResult.CharacterId));
            }));
        }
        else 
        {
            StartCoroutine(BBRequest.Post<SupernovaResponseData<AbsolveResponse>>(
                                "/character/absolve", 
                                "{\"char_id\":" + character.Character.Id + "}",
                                (response) => {
                Debug.Log("Absolve success!");
                Initialize();
                StartCoroutine(EventCutinManager.ShowAbsolveCutin(character.Character.Id, response.Result.SoulId));
            }));
        }
    }
    
    private IEnumerator ShowEvolutionResult(int origCharId, int evolvedCharId)
    {
        Initialize();
        // The cut-in must finish before the scene changes; the evolved character is then read from
        // the Gamer model, keyed by its id as a string.
        yield return StartCoroutine(EventCutinManager.ShowEvolveCuntin(origCharId, evolvedCharId));
        Gamer gamer = ModelManager.Instance.Get<Gamer>();
        Gamer.Character newChar = gamer.Characters[evolvedCharId.ToString()];
        CharacterStats newCharStats = new CharacterStats(newChar);
        SceneTransitionManager.PushToScene(
            SceneRegistry.Scene.CommanderDetailsScene,
            new DismissDetailModel() { CharacterStats = newCharStats });
    }
}
