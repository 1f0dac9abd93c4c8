/*
 * Runs the full-version shop panel. Start localizes its three labels and subscribes to the
 * plugin's purchase and restore success events. Buy and Restore buttons forward to IapManager, and
 * either success closes the panel. OnDestroy removes both subscriptions, so the long-lived
 * PluginManager keeps no handlers on a destroyed panel. The quit button just destroys the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UI_mainshop : MonoBehaviour
{
    ParentalGate parentalGate;

    void Start()
    {
        transform.Find("txt_ad").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("No Ads");
        transform.Find("txt_ad").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("txt_title").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Full version");
        transform.Find("txt_title").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("btn_restore/txt_restore").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Restore");
        transform.Find("btn_restore/txt_restore").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        // The same handler serves purchase and restore, because either one unlocks the full
        // version and should close the shop.
        PluginManager.Instance.OnPurchaseSuccessEvent += onPurchaseSucceed;
        PluginManager.Instance.OnRestoreSuccessEvent += onPurchaseSucceed;
    }

    private void onPurchaseSucceed(string iapid)
    {
        // Destroy only takes effect at the end of the frame, so the panel is deactivated first to
        // hide it at once.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }


    public void BuyBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The product id comes from IapManager.FullVersionId, so this button always requests the
        // full version.
        IapManager.instance.BuyProduct(IapManager.FullVersionId);
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }


    void OnParentAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    public void RestoreBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Restoring reports through OnRestoreSuccessEvent, which also closes this panel.
        IapManager.instance.Restore();

    }

    void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
    /// <summary>
    /// Runs both on a successful purchase and on quit, since both paths destroy this object.
    /// </summary>
    private void OnDestroy()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= onPurchaseSucceed;
        PluginManager.Instance.OnRestoreSuccessEvent -= onPurchaseSucceed;
    }
}
