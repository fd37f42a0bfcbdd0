
/// <summary>
/// Scene model that carries one Gacha through a scene transition.
/// </summary>
public class GachaDetailModel : BridaFen.SceneTransitionManager.SceneModel
{
    public Gacha Gacha;

    public GachaDetailModel(Gacha gacha)
    {
        Gacha = gacha;
    }
}
