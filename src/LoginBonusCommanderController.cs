/*
 * Shows a character reward in the featured login panel. For a character reward, it builds
 * CharacterStats for that id and points the character proxy at it; any other product type hides
 * this view.
 */
using UnityEngine;

public class LoginBonusCommanderController : MonoBehaviour
{
    [SerializeField]
    private CharacterInfoInitializer infoInitializer;

    [SerializeField]
    private CharacterProxy characterProxy;

    public void Init(ThriftMasterData.Reward reward)
    {
        var type = (Const.ProductType)reward.ProductType;
        switch (type)
        {
            case Const.ProductType.Character:
                InitCommander(reward.ProductId);
                break;
            default:
                gameObject.SetActive(false); 
                break;
        }
    }

    private void InitCommander(int commanderId)
    {
        var model = new CharacterStats(commanderId, 0);
        infoInitializer.Initialize(model, null, 0f, 0f, 0f, 0f);
        characterProxy.CharacterId = commanderId;
    }
}
