/*
 * Fills a message popup for number num, loading its image and localized text keyed by "computer"
 * plus num, and destroys the popup when quit is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_message : MonoBehaviour {
    public void SetTxt(int num) {
        // Example: num 3 loads the sprite "Image/UI/popwindow/computer3" and the text key
        // "computer3".
        transform.Find("main").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/UI/popwindow/" + "computer" + num);
        transform.Find("txt").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("computer" + num);
        transform.Find("txt").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }

}
