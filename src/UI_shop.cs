/*
 * Runs a shop popup for the item named by GameData.Instance.typeName. Start fills in the art, the
 * title and the ad button label from that name and the current language, and subscribes to
 * purchase success; OnDestroy removes that subscription. A successful purchase, the quit button or
 * either ad-closed handler closes the popup. The ad button hands LockTrans to PluginManagerAD
 * before it shows a reward ad. The buy button turns the name into an IAP identifier.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_shop : MonoBehaviour {
    private ParentalGate parentalGate;

    /// <summary>
    /// Set by UIManager.ShowShopPage; the ad-closed handlers hide this object, and null skips the
    /// hiding.
    /// </summary>
    public Transform LockTrans;
    // Use this for initialization
    void Start () {
        transform.Find("main").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/shop/"+GameData.Instance.typeName);
        transform.Find("txt_title").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr(GameData.Instance.typeName);
        transform.Find("txt_title").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("ADBtn/txt_ad").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Free Preview");
        transform.Find("ADBtn/txt_ad").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        //监听购买成功
        PluginManager.Instance.OnPurchaseSuccessEvent += onPurchaseSucceed;
    }

    void onPurchaseSucceed(string iapid)
    {
        // The object is hidden at once, because Destroy only takes effect at the end of the frame.
        this.gameObject.SetActive(false);
        GameObject.Destroy(this.gameObject);
    }

    public void ADBtnClick(Button button) {
        AudioPlayer.Instance.PlayUIButtonSound();
        PluginManagerAD.Instance.currentTrans = LockTrans;
        ADManager.instance.showRewardAd("free");
    }
    void onRewardClosed()
    {
        if (LockTrans != null)
        {
            LockTrans.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }

    void onInterstitialClosed()
    {
        if (LockTrans != null)
        {
            LockTrans.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }
    public void BuyBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The name is built as "IAPID_" plus typeName and parsed ignoring case; Enum.Parse throws
        // if no iapType member has that name.
        GameData.Instance.currentIapType = (GameData.iapType)System.Enum.Parse(typeof(GameData.iapType), "IAPID_" + GameData.Instance.typeName, true);
        IapManager.instance.BuyProduct(GameData.Instance.currentIapType.ToString());
    }
    public void QuitBtnClick(Button button) {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }
    void OnParentAgree()
    {

        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentAgree -= OnParentNotAgree;
        Object.Destroy(parentalGate.gameObject);
    }

    void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentAgree -= OnParentNotAgree;
        Object.Destroy(parentalGate.gameObject);
    }

    void OnDestroy()
    {
        // Removes the handler so that purchase events raised after this popup is gone no longer
        // call into it.
        PluginManager.Instance.OnPurchaseSuccessEvent -= onPurchaseSucceed;
    }

}
