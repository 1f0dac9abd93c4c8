/*
 * Splash-screen script. It prepares shared services and then moves to the start menu after a
 * two-second wait. It briefly activates the GameSetting child of GameManager so RefreshText can
 * update its labels, then hides it and asks IapManager to check purchases. On teardown it stops
 * five named sounds so they do not carry into the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_startAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The settings panel is turned on only long enough for RefreshText, then turned off again.
        GameManager.instance.transform.Find("GameSetting").gameObject.SetActive(true);
        GameSettingCon.instance.RefreshText();
        GameSettingCon.instance.gameObject.SetActive(false);
        IapManager.instance.CheckIAP();
        StartCoroutine(PlayAnimationVoice());
    }

    IEnumerator PlayAnimationVoice()
    {
        // WaitForSeconds uses scaled time, so a time scale of zero would hold the splash
        // indefinitely.
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Start");
    }

    private void OnDestroy()
    {
        AudioPlayer.Instance.StopSound("pass_ball1");
        AudioPlayer.Instance.StopSound("pass_ball2");
        AudioPlayer.Instance.StopSound("loading");
        AudioPlayer.Instance.StopSound("girl_laugh");
        AudioPlayer.Instance.StopSound("boy_laugh");
    }
}
