using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using BridaFen.UIStack;

using ThriftMasterData;

/// <summary>
/// Has no members.
/// </summary>
public partial class LoginBonusChecker
{
}
