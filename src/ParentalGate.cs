using System;
using UnityEngine;
using UnityEngine.UI;

// Asks a multiplication only a grown-up answers before a purchase or an outside link.
public class ParentalGate : MonoBehaviour
{
    public Action onParentAgree;
    public Action onParentNotAgree;
    private int answer;

    public void RefreshText()
    {
        Text title = transform.Find("txt_title").GetComponent<Text>();
        title.text = LanguageManager.instance.GetTargetStr("Ask your parents");
        title.font = LanguageManager.instance.GetFont();

        int a = UnityEngine.Random.Range(3, 10);
        int b = UnityEngine.Random.Range(3, 10);
        answer = a * b;
        transform.Find("txt_question").GetComponent<Text>().text = a + " x " + b + " = ?";
        // One button holds the answer, the others the next multiples of a; b >= 3 keeps them positive.
        int right = UnityEngine.Random.Range(0, 3);
        for (int i = 0; i < 3; i++)
        {
            transform.Find("btn" + i + "/txt").GetComponent<Text>().text = ((b + i - right) * a).ToString();
        }
    }

    public void AnswerBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Action action = button.transform.Find("txt").GetComponent<Text>().text == answer.ToString() ? onParentAgree : onParentNotAgree;
        if (action != null)
        {
            action();
        }
    }

    public void CloseBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        if (onParentNotAgree != null)
        {
            onParentNotAgree();
        }
    }
}
