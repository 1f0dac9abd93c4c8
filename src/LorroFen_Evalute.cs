/*
 * Rating prompt page. Yes stamps the time and opens the rating flow while the page stays open; a
 * rate-success event marks the app rated and closes the page.
 */
using UnityEngine;
using UnityEngine.UI;

public class LorroFen_Evalute : MonoBehaviour {

    private ParentalGate parentalGate;

    void Start()
    {
        PluginManager.Instance.OnRateusSuccedEvent += RateSucceed;
    }

    public void YesBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        GameManager.instance.SetisShowEvalute();
        AnalyAdapter.getInstance().rateus();
    }

    public void QuitBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }

    void RateSucceed()
    {
        PlayerPrefs.SetInt("isEvalute", 1);
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // Paired with the subscription in Start, so a destroyed page is not called.
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }
}
