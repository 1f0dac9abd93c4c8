/*
 * Drawing tip overlay shown on at most the first three visits, tracked by the drawTip counter in
 * PlayerPrefs. The first button press plays a short hand demonstration, moving the main image up
 * and back, then right and back, before hiding the overlay. A second press during that
 * demonstration hides the overlay at once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class UI_tip : MonoBehaviour
{

    /// <summary>
    /// Press count for this overlay: 0 before the first press, 1 after it. Only the first branch
    /// increments it.
    /// </summary>
    int tipNum;
    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0, so visits with stored values 0, 1 and 2 show the tip and raise
        // the count to 1, 2 and 3; from then on the overlay hides at once.
        if (PlayerPrefs.GetInt("drawTip") < 3)
        {
            int tempNum = PlayerPrefs.GetInt("drawTip");
            tempNum++;
            PlayerPrefs.SetInt("drawTip", tempNum);
        }
        else
        {
            gameObject.SetActive(false);
        }        
    }


    public void TipBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        if (tipNum==0)
        {
            transform.Find("hand").gameObject.SetActive(false);
            // Any DOTween animation on main is killed and its scale reset before the new tweens
            // start, so they do not fight over the transform.
            transform.Find("main").GetComponent<DOTweenAnimation>().DOKill();
            transform.Find("main").localScale = Vector3.one;
            transform.Find("main/hand").gameObject.SetActive(true);

            // The start position is captured once, so both yoyo moves return to the same point.
            Vector2 tempPos =   transform.Find("main").GetComponent<RectTransform>().anchoredPosition;
            // Two Yoyo loops of 0.5 s move the image 50 units up and back in 1 s; the horizontal
            // move starts only after that completes.
            transform.Find("main").GetComponent<RectTransform>().DOAnchorPosY(tempPos.y + 50, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                transform.Find("main").GetComponent<RectTransform>().DOAnchorPosX(tempPos.x + 50, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                });              
            });
            tipNum++;
        }
        else if (tipNum==1)
        {
            gameObject.SetActive(false);
        }

    }

 
}
