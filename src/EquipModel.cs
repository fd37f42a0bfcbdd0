/*
 * Character list for equipping. DisableInBattle reports true, every character counts as available
 * by the base default, and clicking one opens CommanderDetailsScene with an EquipDetailModel
 * holding that character.
 */
using System;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

public class EquipModel : CharacterSelectionModel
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
                SceneTransitionManager.PushToScene(SceneRegistry.Scene.CommanderDetailsScene, new EquipDetailModel{CharacterStats = character}, true);
            };
        }
    }

    #endregion
}
