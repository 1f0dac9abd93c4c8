using UnityEngine;

// Lock over an item in a chooser; hidden once its category or the full version is bought.
public class LockCon : MonoBehaviour
{
    public GameData.iapType iapType;

    public void RefreshLock()
    {
        bool bought = IapManager.instance.IsPurchased(iapType.ToString()) || IapManager.instance.IsPurchased(IapManager.FullVersionId);
        gameObject.SetActive(!bought);
    }
}
