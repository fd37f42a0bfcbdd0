/*
 * Configures character selection for training. The list is disabled in battle, and picking a
 * character pushes the training details scene with a TrainDetailModel holding that character. Only
 * characters whose Level differs from LevelMax are offered.
 */
using System;
public class TrainSelectionModel : CharacterSelectionModel
{
    public TrainSelectionModel ()
    {

    }

    public override bool DisableInBattle {
        get {
            return true;
        }
    }

    public override Action<CharacterStats> OnClick {
        get {
            return (CharacterStats character) =>
            {
                BridaFen.SceneTransitionManager.SceneTransitionManager.PushToScene (
                    SceneRegistry.Scene.TrainingDetailsScene,
                    new TrainDetailModel {
                        CharacterStats = character
                    },
                    true);
            };
        }
    }

    public override bool IsCharacterAvailable (CharacterStats character)
    {
        return character.Level != character.LevelMax;
    }
}
