/*
 * Minimal scene model holding one public string value and its default.
 */
using BridaFen.SceneTransitionManager;

public class DebugModel : SceneModel {
    public string aValue = "Welcome!";
}
