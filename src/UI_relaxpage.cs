using UnityEngine;
using UnityEngine.UI;

// Eye-rest page; GameManager hands it the rest time left every frame.
public class UI_relaxpage : MonoBehaviour
{
    // Shown as m:ss, e.g. 125 seconds as 2:05.
    public void SetTime(float seconds)
    {
        int s = Mathf.CeilToInt(seconds);
        transform.Find("txt_time").GetComponent<Text>().text = s / 60 + ":" + (s % 60).ToString("00");
    }
}
