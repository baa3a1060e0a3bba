using UnityEngine;

// The gold shop; nothing is bought in the game scene itself.
public class ChargeShopContainer : MonoBehaviour
{
    GameObject target;
    string callbackFunctionName;

    public void SetShopData(ShopData.ChargeType chargeType, GameObject target, string callbackFunctionName, bool isInGame)
    {
        this.target = target;
        this.callbackFunctionName = callbackFunctionName;
    }

    public void OnClose()
    {
        Destroy(gameObject);
        target.SendMessage(callbackFunctionName);
    }
}
