/*
 * Scene model whose constructor only points it at the credits scene.
 */
using System;
using BridaFen.SceneTransitionManager;

public class CreditsSceneModel : SceneModel
{
    private String templateId;

    public CreditsSceneModel()
    {
        _scene = SceneRegistry.Scene.CreditsScene;
    }
}
