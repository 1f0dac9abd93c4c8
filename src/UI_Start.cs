/*
 * Drives the start menu. On Start it localizes the logo and rate-button label, starts the menu
 * music and calls GameData.isShowEvalute. Its button handlers play the click sound before acting:
 * they open the shared settings panel, record and trigger a rating request, open the shop, or load
 * the game or drawing chooser scenes. The two parental-gate handlers remove both of their own
 * subscriptions and destroy the gate object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_Start : MonoBehaviour
{
    ParentalGate parentalgate;
    // Use this for initialization
    void Start()
    {
        ChangeSign();
        AudioPlayer.Instance.PlayBgMusic("bgm_ui");
        GameData.Instance.isShowEvalute();

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Refreshes every language-dependent element of this screen. The logo sprite path appends the
    /// language name; a name of "en" would load "Image/logo/logo_en", and SetNativeSize then sizes
    /// the image to that sprite.
    /// </summary>
    public void ChangeSign()
    {
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Rate Us");
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("sign").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/logo/logo_" + LanguageManager.instance.GetLanguageName());
        transform.Find("sign").GetComponent<Image>().SetNativeSize();

    }

    public void ParentBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Reparenting must come before the scale and offset resets, because SetParent keeps the
        // world transform by default and leaves an arbitrary local scale.
        GameSettingCon.instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
        GameSettingCon.instance.gameObject.transform.localScale = new Vector3(1, 1, 1);
        // Zero offsets put the panel's edges on its anchors, so with stretched anchors it fills
        // the Canvas.
        GameSettingCon.instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        GameSettingCon.instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        // normalSetting runs before the panel is activated, so it is already set up on its first
        // visible frame.
        GameSettingCon.instance.normalSetting();
        GameSettingCon.instance.gameObject.SetActive(true);
    }

    public void EvaluteBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The rating state is recorded through GameManager before the rating request goes out.
        GameManager.instance.SetisShowEvalute();
        AnalyAdapter.getInstance().rateus();
    }

    public void shopBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        UIManager.instance.ShowMainShopPage(transform);
    }

    void OnParentAgree()
    {
        OpenWebPage.instance.OpenEvaluationAppstore();
        // Both handlers are removed before the gate is destroyed, so the gate keeps no references
        // into this screen.
        parentalgate.onParentAgree -= OnParentAgree;
        parentalgate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalgate.gameObject);
    }

    void OnParentNotAgree()
    {
        parentalgate.onParentAgree -= OnParentAgree;
        parentalgate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalgate.gameObject);
    }

    public void gameBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The scene has to be in the build settings for LoadScene to find it by name.
        SceneManager.LoadScene("choosegame");
    }


    public void designBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        SceneManager.LoadScene("choosedraw");
    }

    private void OnDestroy()
    {
    }
}
