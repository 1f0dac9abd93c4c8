/*
 * Runs the shape-selection screen. Start reselects the tab saved in GameData.typeName and hooks
 * the ad reward and purchase events, which OnDestroy unhooks so the singletons stop calling this
 * object. Tab toggles show the matching panel under barTrans and save the tab name. A shape button
 * stores its name in shapeName, calls ShowChooseAD and loads the drawline scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_choosegame : MonoBehaviour {
	public Transform barTrans;
    void Start()
    {
        if (GameData.Instance.typeName != string.Empty)
        {
            // typeName must match a toggle under Game/Tab/bg; when it is empty, the scene's own
            // toggle state is kept.
            transform.Find("Game/Tab/bg/" + GameData.Instance.typeName).GetComponent<Toggle>().isOn = true;
        }

        // Any Transform passed by either ad reward event is deactivated; a null Transform does
        // nothing.
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;
        PluginManager.Instance.OnPurchaseSuccessEvent += RefreshLock;
    }
    private void SetUnLock(Transform chooseTrans)
    {
        if (chooseTrans != null)
            chooseTrans.gameObject.SetActive(false);
    }
    // Update is called once per frame

    void Update ()
    {
		
	}

    public void ToggleValueChanged(Toggle toggle)
    {
        // The toggle name must exist under barTrans, and the toggle must have a "bg" child; both
        // follow isOn.
        barTrans.Find(toggle.name).gameObject.SetActive(toggle.isOn);
        toggle.transform.Find("bg").gameObject.SetActive(toggle.isOn);
        if (toggle.isOn)
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            GameData.Instance.typeName = toggle.name;
        }
    }

    public void chooseBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        GameData.Instance.shapeName = button.name;
        GameData.Instance.ShowChooseAD();
        SceneManager.LoadScene("drawline");
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("homepage");
        SceneManager.LoadScene("Start");
    }
    /// <summary>
    /// The purchase id is ignored, so any purchase refreshes the locks on all five bars.
    /// </summary>
    public void RefreshLock(string iapid) 
    {
        transform.Find("Game/Bar/food/AllLock").GetComponent<AllLockC>().RefreLock();
        transform.Find("Game/Bar/animal/AllLock").GetComponent<AllLockC>().RefreLock();
        transform.Find("Game/Bar/people/AllLock").GetComponent<AllLockC>().RefreLock();
        transform.Find("Game/Bar/life/AllLock").GetComponent<AllLockC>().RefreLock();
        transform.Find("Game/Bar/plant/AllLock").GetComponent<AllLockC>().RefreLock();
    }
    void OnDestroy()
    {
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
        PluginManager.Instance.OnPurchaseSuccessEvent -= RefreshLock;
    }
}
