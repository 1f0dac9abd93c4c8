/*
 * Locks an item behind a reward ad. When the incentive_ad switch is on, it shows itself and
 * disables drag on its parent; otherwise it hides and re-enables drag. Its icon stays grey and
 * clicks do nothing unless ads are included and a "free" reward ad is ready at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoADLcok : MonoBehaviour {
    private bool hasAD;

    // Use this for initialization
    void Start () {
        if (IapManager.instance.SwitchState("incentive_ad"))
        {
            gameObject.SetActive(true);
            if(transform.parent.GetComponent<UGUIDrag>() != null)
            {
                transform.parent.GetComponent<UGUIDrag>().enabled = false;
            }
        }
        else
        {
            gameObject.SetActive(false);
            if (transform.parent.GetComponent<UGUIDrag>() != null)
            {
                transform.parent.GetComponent<UGUIDrag>().enabled = true;
            }
        }

        transform.GetChild(0).GetComponent<Image>().color = new Color32(92, 92, 92, 255);

        // Checked once at Start; hasAD is not updated afterwards.
        if (ADManager.instance.IncludeAd() && IapManager.instance.SwitchState("incentive_ad"))
        {
            if (ADManager.instance.HasRewardAd("free"))
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                hasAD = true;
            }
        }

        // The listener and ADBtnClick run the same steps, setting currentTrans to this transform
        // before the ad is shown.
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            if(hasAD)
            {
                AudioPlayer.Instance.PlayUIButtonSound();
                PluginManagerAD.Instance.currentTrans = transform;
                ADManager.instance.showRewardAd("free");
            }
        });
    }

    public void ADBtnClick(Button button)
    {
        if (hasAD)
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            PluginManagerAD.Instance.currentTrans = transform;
            ADManager.instance.showRewardAd("free");
        }
    }
}
