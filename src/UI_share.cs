/*
 * Shows the most recent screenshot and lets the player share it. Start fetches the texture from
 * ScreenShotCon and wraps it in a sprite for the main image. The share button encodes that same
 * texture to PNG and passes it to the platform share call, and quitting returns to the game
 * chooser scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_share : MonoBehaviour
{
    ParentalGate parentalGate;
    /// <summary>
    /// Set in Start and reused by both share paths, so sharing needs Start to have run.
    /// </summary>
    Texture2D tempTex;

    void Start()
    {
        tempTex = ScreenShotCon.instance.GetShotTex();
        // The sprite covers the whole texture with a centered pivot.
        transform.Find("main/main").GetComponent<Image>().sprite = Sprite.Create(tempTex, new Rect(0, 0, tempTex.width, tempTex.height), new Vector2(0.5f, 0.5f));
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        SceneManager.LoadScene("choosegame");
    }

    public void ShareBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The texture is encoded to PNG on every press; the text passed along is a single space.
        OpenWebPage.instance.ShareToAll(" ", tempTex.EncodeToPNG());
    }

    void OnParentAgree()
    {

        OpenWebPage.instance.ShareToAll(" ", tempTex.EncodeToPNG());

        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
}
