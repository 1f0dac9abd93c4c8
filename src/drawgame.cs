/*
 * Runs a coloring scene: it loads a pattern prefab, a line sprite and a mask image chosen by
 * GameData's Drawtype and DrawName, then lets the player paint or place stickers on the pattern.
 * Start wires everything up. The asset loader's success callback hands the mask to the two
 * ScribblePainter canvases and only then calls Init on the two test components. OnToggleChange
 * switches between Crayon, Pencil, Twinkle and Sticker modes and sets the shared drawing flag that
 * Update reads. Sticker placement is a chain: hover callbacks set stickerInPattern, the UI drag
 * end spawns a sprite sticker, and trigger callbacks plus SpriteDrag's end event keep or destroy
 * it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene controller that the inspector wires to the scribble node, the tool bar, the sticker list
/// and the body that holds the pattern.
/// </summary>
public class drawgame : MonoBehaviour
{
    /// <summary>
    /// Parent found by name for the ScribbleColorCanvas, ScribbleTextureCanvas, ScribbleColorTest
    /// and ScribbleTextureTest children, which this class looks up again on every use.
    /// </summary>
    public Transform scribbleNode;
    public Transform barBoxTrans;
    public Transform gameInCanvas;
    public Transform stickerContent;
    public Transform bodyTrans;
    /// <summary>
    /// Instance of the pattern prefab created in Start. Raycasts and hover events are checked
    /// against this exact transform.
    /// </summary>
    private Transform pattern = null;
    public Transform drawPartical;
    public Camera shareCam;
    public Transform nextParticle;
    /// <summary>
    /// Seconds since nextParticle was last switched on. It wraps at 15.
    /// </summary>
    private float timer = 0;
    /// <summary>
    /// Color lookup used by OnPenSelect, keyed by the sprite name of the chosen pen toggle's
    /// Background image.
    /// </summary>
    Dictionary<string, Color> penColors;
    Texture seledTwinkle;
    Texture maskTexture;
    Color seledColor;

    /// <summary>
    /// True while a dragged UI sticker is over the pattern. OnHover and OnHoverOut set it, and
    /// OnEndDragAction reads it and then clears it.
    /// </summary>
    bool stickerInPattern;
    /// <summary>
    /// Unity runs this constructor when it creates the component, so penColors is filled before
    /// Start or any toggle callback can read it. Adding a key twice would make Dictionary.Add
    /// throw.
    /// </summary>
    public drawgame()
    {
        penColors = new Dictionary<string, Color>();
        // Channels are written as 0-255 and divided by 255 to get Unity's 0-1 range, so red
        // (229,0,0,255) becomes about (0.898, 0, 0, 1).
        penColors.Add("aqua", new Color(19,234,201,255) / 255);
        penColors.Add("beige", new Color(230,218,166,255) / 255);
        penColors.Add("black", new Color(0,0,0,255) / 255);
        penColors.Add("blue", new Color(3,67,223,255) / 255);
        penColors.Add("brown", new Color(101,55,0,255) / 255);
        penColors.Add("cyan", new Color(0,255,255,255) / 255);
        penColors.Add("green", new Color(21,176,26,255) / 255);
        penColors.Add("grey", new Color(146,149,145,255) / 255);
        penColors.Add("hotpink", new Color(255,2,141,255) / 255);
        penColors.Add("lavender", new Color(199,159,239,255) / 255);
        penColors.Add("lime", new Color(170,255,50,255) / 255);
        penColors.Add("magenta", new Color(194,0,120,255) / 255);
        penColors.Add("orange", new Color(249,115,6,255) / 255);
        penColors.Add("peach", new Color(255,176,124,255) / 255);
        penColors.Add("pink", new Color(255,129,192,255) / 255);
        penColors.Add("purple", new Color(154,14,234,255) / 255);
        penColors.Add("red", new Color(229,0,0,255) / 255);
        penColors.Add("violet", new Color(126,30,156,255) / 255);
        penColors.Add("white", new Color(255,255,255,255) / 255);
        penColors.Add("yellow", new Color(255,255,20,255) / 255);

        // Numbered keys sit beside the named ones, so a pen sprite can be named either way as long
        // as the name matches a key exactly.
        penColors.Add("1", new Color(187, 241, 255, 255) / 255);
        penColors.Add("2", new Color(66, 204, 255, 255) / 255);
        penColors.Add("3", new Color(104, 6, 179, 255) / 255);
        penColors.Add("4", new Color(196, 38, 255, 255) / 255);
        penColors.Add("5", new Color(255, 44, 44, 255) / 255);
        penColors.Add("6", new Color(255, 176, 92, 255) / 255);
        penColors.Add("7", new Color(255, 213, 231, 255) / 255);
        penColors.Add("8", new Color(255, 221, 48, 255) / 255);
        penColors.Add("9", new Color(137, 128, 255, 255) / 255);
        penColors.Add("10", new Color(255, 56, 93, 255) / 255);
        penColors.Add("11", new Color(3, 151, 49, 255) / 255);
        penColors.Add("12", new Color(0, 188, 106, 255) / 255);
        penColors.Add("13", new Color(171, 195, 61, 255) / 255);
        penColors.Add("14", new Color(255, 94, 53, 255) / 255);
        penColors.Add("15", new Color(224, 196, 236, 255) / 255);
        penColors.Add("16", new Color(199, 221, 84, 255) / 255);
        penColors.Add("17", new Color(148, 80, 51, 255) / 255);
        penColors.Add("18", new Color(255, 227, 181, 255) / 255);
        penColors.Add("19", new Color(43, 101, 155, 255) / 255);
        penColors.Add("20", new Color(147, 187, 225, 255) / 255);
        penColors.Add("21", new Color(206, 204, 209, 255) / 255);
    }

    // Use this for initialization
    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_game3");
        Application.targetFrameRate = 60;
        // The canvas sizes must be set here, before the painters receive their mask in the load
        // callback below.
        SetScribbleSize();
        Transform patternTrans = Resources.Load<Transform>("Prefab/Pattern/" + GameData.Instance.Drawtype + "/" + GameData.Instance.DrawName);
        pattern = Instantiate(patternTrans);
        // The pattern is placed under body/target at zero offset and unit local scale, so it takes
        // on the body's transform.
        pattern.parent = bodyTrans.Find("target");
        pattern.localPosition = Vector3.zero;
        pattern.localScale = Vector3.one;
        DynamicAsset da = bodyTrans.Find("line").GetComponent<DynamicAsset>();
        da.url = "Image/Line/" + GameData.Instance.Drawtype + "/" + GameData.Instance.DrawName + ".png";
        // Runs once the line sprite has loaded. It moves the LeftBottom and RightTop markers to
        // the sprite's corners around the body position.
        da.onInited.AddListener(delegate
        {
            Debug.Log("------------");
            // Worked example: a 600-pixel-wide sprite gives 600/100/2 = 3 units of half-width, and
            // with a body x-scale of 0.8 the marker sits 2.4 units from the body.
            Rect rect = bodyTrans.Find("line").GetComponent<SpriteRenderer>().sprite.rect;
            transform.Find("LeftBottom").localPosition = bodyTrans.localPosition
                + new Vector3(-rect.width / 100 / 2, -rect.height / 100 / 2, 0) * bodyTrans.localScale.x;
            transform.Find("RightTop").localPosition = bodyTrans.localPosition
                + new Vector3(rect.width / 100 / 2, rect.height / 100 / 2, 0) * bodyTrans.localScale.x;
        });
        // The mask image loads asynchronously as a sprite. Until the success callback runs, the
        // painters have no mask and the test components are not initialised.
        ResManager.Asset loadAsset = DynamicAsset.CreateAsset("Image/Game/" + GameData.Instance.Drawtype + "/" + GameData.Instance.DrawName + ".png", true);
        loadAsset.type = ResManager.AssetType.Sprite;
        ResManager.Instance.LoadAsset(loadAsset, delegate (ResManager.Asset a)
        {
            // load success
            maskTexture = loadAsset.sprite.texture;
            scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().maskTexture = maskTexture;
            scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().maskTexture = maskTexture;

            // Red is the starting pen color. The twinkle texture of the same name is loaded so the
            // Twinkle mode has a source texture before the player picks one.
            string colorKey = "red";
            scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().penColor = penColors[colorKey];
            seledTwinkle = Resources.Load<Texture>("Image/Draw/Twinkle/" + colorKey);
            scribbleNode.Find("ScribbleColorTest").GetComponent<ScribbleColorPartTest>().Init();
            scribbleNode.Find("ScribbleTextureTest").GetComponent<ScribleTexturePartTest>().Init();
        }
        , delegate (ResManager.Asset a)
        {
            Debug.Log("load asset failed: " + a.url);
        });

        // Every child of stickerContent must carry UGUIDrag, ScrollRectDragItem and
        // UGUIDragerCheck. Otherwise GetComponent returns null and these subscriptions throw.
        AddStickerDragEvents(stickerContent);
        foreach (Transform chooseTrans in stickerContent)
        {
            var drager = chooseTrans.GetComponent<UGUIDragerCheck>();
            drager.onHover += OnHover;
            drager.onHoverOut += OnHoverOut;
        }
        // Both ad reward events call SetUnLock. OnDestroy removes them so the singleton does not
        // keep calling into a destroyed scene.
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;
    }

    /// <summary>
    /// Hides the given transform and enables dragging on its parent's UGUIDrag, if the parent has
    /// one. A null argument does nothing.
    /// </summary>
    private void SetUnLock(Transform chooseTrans)
    {
        if (chooseTrans != null)
        {
            chooseTrans.gameObject.SetActive(false);
            if (chooseTrans.parent.GetComponent<UGUIDrag>() != null)
            {
                chooseTrans.parent.GetComponent<UGUIDrag>().enabled = true;
            }

        }
    }

    private void Update()
    {
        // With deltaTime near 1/60 at the 60 fps target, this switches nextParticle on about every
        // 900 frames. This class never switches it off again.
        if (timer < 15)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
            nextParticle.gameObject.SetActive(true);
        }
        
        // drawing is false only in Sticker mode, so the brush particle follows the pointer in
        // every painting mode.
        if (drawing)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 pos = Input.mousePosition;
                Vector3 worldPos = Camera.main.ScreenToWorldPoint(pos);
                bool bInPattern = false;
                // A zero direction with zero distance makes this a point test at the pointer,
                // limited to the Pattern layer.
                var hits = Physics2D.RaycastAll(worldPos, Vector2.zero, 0, 1 << LayerMask.NameToLayer("Pattern"));
                if (hits != null && hits.Length > 0)
                {
                    foreach (var hit in hits)
                    {
                        Debug.Log("ray hit: " + hit.collider.gameObject.name);
                        // Placed stickers' colliders are also on the Pattern layer, so the hits
                        // are filtered down to the pattern transform itself.
                        if (hit.collider.gameObject.transform == pattern)
                        {
                            bInPattern = true;
                        }
                    }
                }
                if (bInPattern)
                {
                    drawPartical.gameObject.SetActive(true);
                    drawPartical.position = worldPos;
                    if (!drawPartical.GetComponent<ParticleSystem>().isPlaying)
                    {
                        drawPartical.GetComponent<ParticleSystem>().Play();
                    }
                }
                else
                {
                    // Moving off the pattern while the button is held stops the particle but
                    // leaves its object active. It starts again on re-entry.
                    drawPartical.GetComponent<ParticleSystem>().Stop();
                }
            }
            // Releasing the button always stops the particle, even if the last press was over the
            // pattern.
            if (Input.GetMouseButtonUp(0))
            {
                drawPartical.GetComponent<ParticleSystem>().Stop();
            }
        }
    }
    /// <summary>
    /// Hover callback from UGUIDragerCheck while a UI sticker is dragged. Only hovering the pattern
    /// counts.
    /// </summary>
    public void OnHover(GameObject target, GameObject player, string name)
    {
        if (target.transform == pattern)
        {
            Debug.Log("OnHover: " + target.name);
            stickerInPattern = true;
        }
    }
    /// <summary>
    /// Every hover-out is logged, but the flag is cleared only when the pattern is the target left.
    /// </summary>
    public void OnHoverOut(GameObject target, GameObject player, string name)
    {
        Debug.Log("OnHoverOut: " + target.name);
        if (target.transform == pattern)
        {
            stickerInPattern = false;
        }
    }
    /// <summary>
    /// Subscribes to each sticker item's drag-begin and drag-end actions. The parameter shadows the
    /// field of the same name.
    /// </summary>
    private void AddStickerDragEvents(Transform stickerContent)
    {
        foreach (Transform chooseTrans in stickerContent)
        {
            chooseTrans.GetComponent<UGUIDrag>().OnPrevBeginDragAction += OnPrevBeginDragAction;
            chooseTrans.GetComponent<UGUIDrag>().OnEndDragAction += OnEndDragAction;
            chooseTrans.GetComponent<ScrollRectDragItem>().onToolClick.AddListener(delegate ()
            {
            });
        }
    }

    public void OnPrevBeginDragAction(UGUIDrag drag, PointerEventData pointerEventData)
    {
        AudioManager.Instance.PlaySoundEffect("sticker_selection_sound");
    }

    int addedStickNumber;
    /// <summary>
    /// Spawns a scene sticker only when the drop happens over the pattern. In every case the UI
    /// item is sent back to its slot and the flag is reset for the next drag.
    /// </summary>
    public void OnEndDragAction(UGUIDrag drag, PointerEventData pointerEventData)
    {
        if (stickerInPattern)
        {
            // This counter only grows, so each new sticker sorts above the earlier ones.
            addedStickNumber += 1;
            Debug.Log(drag.name + "-----------");
            // The prefab path is built from the dragged item's name, so item names must match
            // prefab names under Prefab/Sticker.
            var prefab = Resources.Load<Transform>("Prefab/Sticker/sticker" + drag.name);
            Transform sticker = Instantiate(prefab);
            sticker.GetComponent<SpriteRenderer>().sprite = drag.GetComponent<Image>().sprite;
            // Example: with a prefab sortingOrder of 10, the third sticker placed gets 13.
            sticker.GetComponent<SpriteRenderer>().sortingOrder = prefab.GetComponent<SpriteRenderer>().sortingOrder + addedStickNumber;
            sticker.GetComponent<SpriteRenderer>().enabled = true;

            sticker.parent = bodyTrans.Find("stickers");
            sticker.position = drag.transform.position;
            sticker.gameObject.SetActive(true);
            sticker.gameObject.layer = LayerMask.NameToLayer("Share");
            // Dividing by the body's x-scale cancels that scale, so with a body scale of 0.5 the
            // local scale is 2. This assumes uniform scaling and an unscaled stickers node.
            sticker.localScale = Vector3.one * (1 / bodyTrans.localScale.x);
            sticker.GetComponent<SpriteDrag>().OnEndDragAction += OnEndDrag;
            // The child collider goes on the Pattern layer so its trigger events can report
            // whether the sticker overlaps the pattern.
            sticker.Find("collider").gameObject.layer = LayerMask.NameToLayer("Pattern");
            sticker.Find("collider").GetComponent<TriggerEvent>().onTriggerExit2D += OnTriggerExit;
            sticker.Find("collider").GetComponent<TriggerEvent>().onTriggerEnter2D += OnTriggerEnter;

            AudioManager.Instance.PlaySoundEffect("sticker_place_sound");
            UIManager.instance.ShowParticle3D(this.transform, drag.transform.position, "Particle/Prefab/boomstar");
        }
        drag.BackPosition();
        stickerInPattern = false;
    }

    /// <summary>
    /// The TriggerEvent lives on the sticker's collider child, so the Sticker component is read
    /// from its parent.
    /// </summary>
    public void OnTriggerExit(TriggerEvent te, Collider2D co)
    {
        Debug.Log("OnTriggerExit: " + te.transform.parent.name);
        Debug.Log("collider: " + co.transform.parent.gameObject.name);
        Sticker sticker = te.transform.parent.GetComponent<Sticker>();
        if (sticker != null)
        {
            sticker.isInPattern = false;
        }
    }


    /// <summary>
    /// Turns dragging on or off for every sticker already placed under body/stickers.
    /// </summary>
    private void EnableDragSticker(bool enable)
    {
        foreach (Transform chooseTrans in bodyTrans.Find("stickers"))
        {
            chooseTrans.GetComponent<SpriteDrag>().enabled = enable;
        }
    }

    /// <summary>
    /// Marks the sticker as over the pattern. OnEndDrag reads this mark when the sticker is
    /// released.
    /// </summary>
    public void OnTriggerEnter(TriggerEvent te, Collider2D co)
    {
        Debug.Log("OnTriggerEnter: " + te.name);
        Debug.Log("collider: " + co.gameObject.name);
        Sticker sticker = te.transform.parent.GetComponent<Sticker>();
        if (sticker != null)
        {
            sticker.isInPattern = true;
        }
    }
    /// <summary>
    /// Called when a placed sticker is released. It is kept only if its last trigger event was an
    /// enter.
    /// </summary>
    public void OnEndDrag(SpriteDrag sd, bool tempB)
    {
        if (sd.GetComponent<Sticker>().isInPattern)
        {
            // Random.Range with int bounds excludes the maximum, so this picks sticker1 or
            // sticker2.
            AudioPlayer.Instance.PlaySound("sticker" + UnityEngine.Random.Range(1, 3));
        }
        else
        {
            // A sticker released off the pattern is removed from the scene.
            Destroy(sd.gameObject);
        }
    }
    /// <summary>
    /// Shows the bar child that has the toggle's name, matching the toggle's state. The mode setup
    /// below runs only when a toggle turns on.
    /// </summary>
    public void OnToggleChange(Toggle toggle)
    {
        barBoxTrans.Find(toggle.name).gameObject.SetActive(toggle.isOn);
        if (toggle.isOn == true)
        {
            showPenSelectBar();
            switch (toggle.name)
            {
                case "Crayon":
                    // Pen texture 0 and a damp of 1 set up crayon strokes. Pencil below uses
                    // texture 1 and a damp of 0.02.
                    this.scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().SetPenTex(0);
                    this.scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = true;
                    this.scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = true;
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().isErase = false;
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().drawLerpDamp = 1;
                    // In each painting mode the two canvases get opposite isErase values.
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().isErase = true;
                    AudioPlayer.Instance.PlayEnglishVoice("brush");
                    EnableDragSticker(false);
                    drawing = true;
                    StopBrushSound();
                    break;
                case "Pencil":
                    this.scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().SetPenTex(1);
                    this.scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = true;
                    this.scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = true;
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().isErase = false;
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().isErase = true;
                    AudioPlayer.Instance.PlayEnglishVoice("brush");
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().drawLerpDamp = 0.02f;
                    EnableDragSticker(false);
                    drawing = true;
                    StopBrushSound();
                    break;
                case "Twinkle":
                    this.scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().SetPenTex(1);
                    this.scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = true;
                    this.scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = true;
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().isErase = true;
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().isErase = false;
                    // Twinkle paints from the chosen twinkle texture, which Start or
                    // OnTwinkleSelect last loaded.
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().sourceTexture = seledTwinkle;
                    StopBrushSound();
                    this.scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().brushPre = "glitter";
                    AudioPlayer.Instance.PlayEnglishVoice("glitter");
                    EnableDragSticker(false);
                    drawing = true;
                    break;
                case "Sticker":
                    // Sticker mode disables both painting test components and clears drawing,
                    // which stops the pointer particle logic in Update.
                    this.scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = false;
                    this.scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = false;
                    AudioPlayer.Instance.PlayEnglishVoice("sticker");
                    EnableDragSticker(true);
                    drawing = false;
                    StopBrushSound();
                    break;
            }
        }
    }

    /// <summary>
    /// DOKill stops any running tween on the bar first, so it does not fight the new one. The bar
    /// then moves to y 330 over one second.
    /// </summary>
    private void showPenSelectBar()
    {
        gameInCanvas.GetComponent<RectTransform>().DOKill();
        gameInCanvas.GetComponent<RectTransform>().DOAnchorPosY(330, 1);   
    }

    private void StopBrushSound()
    {
        this.scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().StopBrushSound();
        this.scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().StopBrushSound();
    }

    /// <summary>
    /// Turning a pen toggle on raises its Background by 20 and sets the pen color from that
    /// Background's sprite name. Turning it off lowers the Background again.
    /// </summary>
    public void OnPenSelect(Toggle toggle)
    {
        if (toggle.isOn)
        {
            GameData.Instance.IsshowThreeTimeAD();
            toggle.transform.Find("Background").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);
            string colorKey = toggle.transform.Find("Background").GetComponent<Image>().sprite.name;
            Debug.Log(colorKey);
            // A sprite name that is not a key in penColors throws KeyNotFoundException here.
            scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().penColor = penColors[colorKey];
            AudioPlayer.Instance.PlayEnglishVoice(colorKey);
        }
        else
        {
            toggle.transform.Find("Background").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        showPenSelectBar();
    }
    /// <summary>
    /// Works like OnPenSelect, but the sprite name selects a texture under Image/Draw/Twinkle for
    /// the texture canvas.
    /// </summary>
    public void OnTwinkleSelect(Toggle toggle)
    {
        if (toggle.isOn)
        {
            GameData.Instance.IsshowThreeTimeAD();
            toggle.transform.Find("Background").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);
            string name = toggle.transform.Find("Background").GetComponent<Image>().sprite.name;
            Debug.Log("Image/Draw/Twinkle/"+name);
            seledTwinkle = Resources.Load<Texture>("Image/Draw/Twinkle/" + name);
            scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().sourceTexture = seledTwinkle;
        }
        else
        {
            toggle.transform.Find("Background").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        showPenSelectBar();
    }
    /// <summary>
    /// Same tween as showPenSelectBar, but to y 300.
    /// </summary>
    public void OnClickTop(SpriteTouch spriteTouch)
    {
        gameInCanvas.GetComponent<RectTransform>().DOKill();
        gameInCanvas.GetComponent<RectTransform>().DOAnchorPosY(300, 1); 
    }
    /// <summary>
    /// Both canvases get the same size for a given Drawtype. Any other Drawtype leaves the sizes
    /// set in the inspector.
    /// </summary>
    public void SetScribbleSize()
    {
        switch (GameData.Instance.Drawtype)
        {
            case "food":
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasWidth = 566;
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasHeight = 680;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasWidth = 566;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasHeight = 680;
                break;
            case "life":
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasWidth = 601;
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasHeight = 685;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasWidth = 601;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasHeight = 685;
                break;
            case "plant":
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasWidth = 599;
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasHeight = 686;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasWidth = 599;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasHeight = 686;
                break;
            case "people":
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasWidth = 491;
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasHeight = 681;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasWidth = 491;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasHeight = 681;
                break;
            case "animal":
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasWidth = 640;
                this.scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasHeight = 680;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasWidth = 640;
                this.scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasHeight = 680;
                break;
        }
    }
    /// <summary>
    /// Captures the view of shareCam to the photo store under a timestamp name, then opens the
    /// share page under the object named Canvas.
    /// </summary>
    public void NextBtnClick(Button button)
    {
        //这里截图
        string timeNow = System.DateTime.Now.ToString("yyyyMMddHHmmsss");
        ScreenShotCon.instance.ShotTexSaveToPhoto(shareCam, timeNow);
        UIManager.instance.showSharepage(GameObject.Find("Canvas").transform);
    }

    /// <summary>
    /// Plays the button sound and requests an interstitial ad before returning to the choosedraw
    /// scene.
    /// </summary>
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("homepage");
        SceneManager.LoadScene("choosedraw");
    }
    /// <summary>
    /// Starts true, so Update's pointer particle works before any toggle has been used.
    /// </summary>
    bool drawing = true;
    /// <summary>
    /// Stops both brush sounds and removes the ad reward handlers added in Start.
    /// </summary>
    private void OnDestroy()
    {
        StopBrushSound();
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
    }
}
