/*
 * Contract for behaviour installers: install, uninstall, and a separate destroy step.
 */
namespace BridaFen.Vellenex.Installer
{
    /// <summary>
    /// BridaFenVellenexBehaviourの振る舞い処理のインストーラインターフェース
    /// </summary>
    public interface IInstaller
    {
        void Install();
        void Uninstall();
        void Destroy();
    }
}
