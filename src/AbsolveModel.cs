/*
 * Character list for the absolve flow. Only evolvable characters are marked available, and
 * DisableInBattle reports true. Clicking a card pushes AbsolveDetailsScene with an
 * AbsolveDetailModel that carries the chosen character.
 */
using System;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

public class AbsolveModel : CharacterSelectionModel
{
    #region implemented abstract members of Character_SelectionModel

    public override bool DisableInBattle {
        get {
            return true;
        }
        
    }

    public override Action<CharacterStats> OnClick {
        get {
            return delegate (CharacterStats character) {
                SceneTransitionManager.PushToScene(SceneRegistry.Scene.AbsolveDetailsScene, new AbsolveDetailModel{CharacterStats = character}, true);
            };
        }
    }

    public override bool IsCharacterAvailable(CharacterStats character)
    {
        return character.IsEvolvable;
    }

    #endregion

}
