using UnityEngine;
using UnityEngine.UI;

// Parents' settings panel: eye-rest break, play and rest lengths, music, sound and voice.
public class GameSettingCon : MonoBehaviour
{
    public static GameSettingCon instance;

    void Awake()
    {
        instance = this;
    }

    public void RefreshText()
    {
        SetText("txt_title", "Settings");
        SetText("eye/txt", "Eye Protection");
        SetText("gametime/txt", "Play Time");
        SetText("relaxtime/txt", "Rest Time");
        SetText("music/txt", "Music");
        SetText("sound/txt", "Sound");
        SetText("voice/txt", "Voice");
    }

    void SetText(string path, string key)
    {
        Text text = transform.Find(path).GetComponent<Text>();
        text.text = LanguageManager.instance.GetTargetStr(key);
        text.font = LanguageManager.instance.GetFont();
    }

    // Shows what can be read back; the lengths stay as last chosen on the panel. A Toggle only
    // raises onValueChanged when its value changes, and the handlers below set the same value.
    public void normalSetting()
    {
        transform.Find("eye").GetComponent<Toggle>().isOn = GameManager.instance.GetisOpneKeepEyeMode();
        transform.Find("music").GetComponent<Toggle>().isOn = AudioPlayer.Instance.OnBgMusic;
        transform.Find("sound").GetComponent<Toggle>().isOn = AudioPlayer.Instance.OnSound;
        transform.Find("voice").GetComponent<Toggle>().isOn = AudioPlayer.Instance.OnVoice;
    }

    public void EyeBtnClick(Toggle toggle)
    {
        // OpenKeepEyeModel restarts the play time, so only a real change reaches it.
        if (GameManager.instance.GetisOpneKeepEyeMode() != toggle.isOn)
        {
            GameManager.instance.OpenKeepEyeModel(toggle.isOn);
        }
    }

    // The toggles of a length are named by their minutes.
    public void GameTimeBtnClick(Toggle toggle)
    {
        if (toggle.isOn)
        {
            GameManager.instance.SetGameTime(int.Parse(toggle.name) * 60);
        }
    }

    public void RelaxTimeBtnClick(Toggle toggle)
    {
        if (toggle.isOn)
        {
            GameManager.instance.SetRelaxTime(int.Parse(toggle.name) * 60);
        }
    }

    public void MusicBtnClick(Toggle toggle)
    {
        // Turning music on replays the track, so only a real change reaches it.
        if (AudioPlayer.Instance.OnBgMusic != toggle.isOn)
        {
            AudioPlayer.Instance.OnBgMusic = toggle.isOn;
        }
    }

    public void SoundBtnClick(Toggle toggle)
    {
        AudioPlayer.Instance.OnSound = toggle.isOn;
    }

    public void VoiceBtnClick(Toggle toggle)
    {
        AudioPlayer.Instance.OnVoice = toggle.isOn;
    }

    // The panel goes back under GameManager, which outlives the scene whose Canvas held it.
    public void CloseBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        gameObject.SetActive(false);
        transform.SetParent(GameManager.instance.transform, false);
    }
}
