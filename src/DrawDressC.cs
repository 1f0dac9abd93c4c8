/*
 * Runs a coloring scene in which the player paints a pattern with crayon, pencil or glitter
 * brushes and drags stickers onto it. Start loads the pattern under the body's target node and
 * sizes both scribble canvases. It gives them a shared mask and a red starting pen, then hooks
 * sticker drag, sticker hover and ad reward events. Toolbar toggles choose which painter draws and
 * which erases, and set the drawing flag that Update reads to move a particle under the pointer
 * while it is over the pattern. Hover events set stickerInPattern, which OnEndDragAction reads to
 * decide whether a dropped UI sticker becomes a sprite on the body. A placed sprite is kept after
 * a later drag only if its collider last reported a trigger entry rather than an exit.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class DrawDressC : MonoBehaviour
{
    /// <summary>
    /// Parent of the two ScribblePainter canvases (ScribbleColorCanvas and ScribbleTextureCanvas)
    /// and their two input components, all found by child name.
    /// </summary>
    public Transform scribbleNode;
    public Transform barBoxTrans;
    /// <summary>
    /// UI panel slid on its anchored Y with DOTween: to 310 when a tool or pen is chosen, to 270
    /// from OnClickTop.
    /// </summary>
    public Transform gameInCanvas;
    /// <summary>
    /// Each child is expected to carry UGUIDrag, ScrollRectDragItem and UGUIDragerCheck, because
    /// Start and AddStickerDragEvents call them without checking for null.
    /// </summary>
    public Transform stickerContent;
    /// <summary>
    /// Holds the children target, line and stickers; its x scale is treated as its uniform scale
    /// when placing corner markers and new stickers.
    /// </summary>
    public Transform bodyTrans;
    /// <summary>
    /// Instance of the common pattern prefab; hit tests and hover events compare against this exact
    /// transform.
    /// </summary>
    private Transform pattern;
    public Transform drawPartical;
    public Camera shareCam;
    /// <summary>
    /// Activated by Update every 15 seconds.
    /// </summary>
    public Transform nextParticle;
    
    
    

    /// <summary>
    /// Seconds counted toward the next nextParticle activation; reset to 0 each time it fires.
    /// </summary>
    float timer = 0;


    // 预设颜色
    private Dictionary<string, Color> penColors = new Dictionary<string, Color>()
    {
        {
            "aqua", new Color(19f, 234f, 201f, 255f) / 255f
        },
        {
            "beige", new Color(230f, 218f, 166f, 255f) / 255f
        },
        {
            "black", new Color(0f, 0f, 0f, 255f) / 255f
        },
        {
            "blue", new Color(3f, 67f, 223f, 255f) / 255f
        },
        {
            "brown", new Color(101f, 55f, 0f, 255f) / 255f
        },
        {
            "cyan", new Color(0f, 255f, 255f, 255f) / 255f
        },
        {
            "green", new Color(21f, 176f, 26f, 255f) / 255f
        },
        {
            "grey", new Color(146f, 149f, 145f, 255f) / 255f
        },
        {
            "hotpink", new Color(255f, 2f, 141f, 255f) / 255f
        },
        {
            "lavender", new Color(199f, 159f, 239f, 255f) / 255f
        },
        {
            "lime", new Color(170f, 255f, 50f, 255f) / 255f
        },
        {
            "magenta", new Color(194f, 0f, 120f, 255f) / 255f
        },
        {
            "orange", new Color(249f, 115f, 6f, 255f) / 255f
        },
        {
            "peach", new Color(255f, 176f, 124f, 255f) / 255f
        },
        {
            "pink", new Color(255f, 129f, 192f, 255f) / 255f
        },
        {
            "purple", new Color(154f, 14f, 234f, 255f) / 255f
        },
        {
            "red", new Color(229f, 0f, 0f, 255f) / 255f
        },
        {
            "violet", new Color(126f, 30f, 156f, 255f) / 255f
        },
        {
            "white", new Color(255f, 255f, 255f, 255f) / 255f
        },
        {
            "yellow", new Color(255f, 255f, 20f, 255f) / 255f
        },
        {
            "1", new Color(187f, 241f, 255f, 255f) / 255f
        },
        {
            "2", new Color(66f, 204f, 255f, 255f) / 255f
        },
        {
            "3", new Color(104f, 6f, 179f, 255f) / 255f
        },
        {
            "4", new Color(196f, 38f, 255f, 255f) / 255f
        },
        {
            "5", new Color(255f, 44f, 44f, 255f) / 255f
        },
        {
            "6", new Color(255f, 176f, 92f, 255f) / 255f
        },
        {
            "7", new Color(255f, 213f, 231f, 255f) / 255f
        },
        {
            "8", new Color(255f, 221f, 48f, 255f) / 255f
        },
        {
            "9", new Color(137f, 128f, 255f, 255f) / 255f
        },
        {
            "10", new Color(255f, 56f, 93f, 255f) / 255f
        },
        {
            "11", new Color(3f, 151f, 49f, 255f) / 255f
        },
        {
            "12", new Color(0f, 188f, 106f, 255f) / 255f
        },
        {
            "13", new Color(171f, 195f, 61f, 255f) / 255f
        },
        {
            "14", new Color(255f, 94f, 53f, 255f) / 255f
        },
        {
            "15", new Color(224f, 196f, 236f, 255f) / 255f
        },
        {
            "16", new Color(199f, 221f, 84f, 255f) / 255f
        },
        {
            "17", new Color(148f, 80f, 51f, 255f) / 255f
        },
        {
            "18", new Color(255f, 227f, 181f, 255f) / 255f
        },
        {
            "19", new Color(43f, 101f, 155f, 255f) / 255f
        },
        {
            "20", new Color(147f, 187f, 225f, 255f) / 255f
        },
        {
            "21", new Color(206f, 204f, 209f, 255f) / 255f
        }
    };

    /// <summary>
    /// Glitter texture of the chosen glitter color, loaded from Image/Draw/Twinkle/&lt;name&gt; and
    /// handed to the texture canvas.
    /// </summary>
    Texture seledTwinkle;
    Texture maskTexture;
    Color seledColor;

    //是否在图案上添加了贴纸 
    bool stickerInPattern = false;
    /// <summary>
    /// True while a drawing tool is active; sticker mode sets it false, so Update stops tracking
    /// the pointer.
    /// </summary>
    bool drawing = true;
    float scaleFact;
    /// <summary>
    /// Count of stickers placed, added to the prefab's sorting order so each new sticker draws
    /// above earlier ones: base order 5 gives 6 for the first and 7 for the second.
    /// </summary>
    int addedStickNumber;
    
    
    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_game3");
        Application.targetFrameRate = 60;

        // Sets both painters to 730 by 730 before the rest of setup touches them.
        SetScribbleSize();
        
        // 加载图案
        Transform patternPrefab = Resources.Load<Transform>("Prefab/Pattern/common");
        // Assigning parent keeps the world position, so local position and scale are reset
        // afterwards to sit exactly on target.
        pattern = Instantiate(patternPrefab);
        pattern.parent = bodyTrans.Find("target");
        pattern.localPosition = Vector3.zero;
        pattern.localScale = Vector3.one;

        //设置描边
        bodyTrans.Find("line").GetComponent<SpriteRenderer>().sprite = GameData.Instance.lineSprite;
        // 无视放缩影响
        bodyTrans.Find("line").localScale = Vector3.one / GameData.Instance.designScale *
                                            bodyTrans.Find("line").localScale.x;
        Rect rectTemp1 = bodyTrans.Find("line").GetComponent<SpriteRenderer>().sprite.rect;


        // Corner markers sit 3.65 units from the body per unit of body scale; with scale 0.8 the
        // left-bottom marker lands at body position plus (-2.92, -2.92).
        transform.Find("LeftBottom").localPosition =
            bodyTrans.localPosition + new Vector3(-3.65f, -3.65f, 0f) * bodyTrans.localScale.x;
        transform.Find("RightTop").localPosition =
            bodyTrans.localPosition + new Vector3(3.65f, 3.65f, 0f) * bodyTrans.localScale.x;

        // Both painters share the same mask texture.
        Texture2D maskTex = Resources.Load<Texture2D>("Image/shadow");
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().maskTexture = maskTex;
        scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().maskTexture = maskTex;


        //设置颜色
        string colorName = "red";
        // The glitter texture below is loaded with the same key, so pen and glitter both start in
        // red.
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().penColor =
            penColors[colorName];
        //设置闪闪笔
        seledTwinkle = Resources.Load<Texture>("Image/Draw/Twinkle/" + colorName);

        // The two input components are initialized only after both painters are configured above.
        scribbleNode.Find("ScribbleColorTest").GetComponent<ScribbleColorPartTest>().Init();
        scribbleNode.Find("ScribbleTextureTest").GetComponent<ScribleTexturePartTest>().Init();

        //贴图的拖拽以及碰撞检测
        AddStickerDragEvents(stickerContent);
        // The handlers are added to any listeners already on the sticker instead of replacing
        // them.
        foreach (Transform sticker in stickerContent)
        {
            var drager = sticker.GetComponent<UGUIDragerCheck>();
            drager.onHover += OnHover;
            drager.onHoverOut += OnHoverOut;
        }

        //在图案上擦除
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().ResetCanvas();

        // Reward callbacks from both ad types unlock the chosen item; OnDestroy removes both
        // subscriptions so they don't stay on PluginManagerAD.Instance.
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;

    }
    /// <summary>
    /// Hides the given lock overlay and, if its parent has a UGUIDrag, enables that drag; a null
    /// argument does nothing.
    /// </summary>
    private void SetUnLock(Transform chooseTrans)
    {
        if (chooseTrans != null)
        {
            chooseTrans.gameObject.SetActive(false);
            if (chooseTrans.parent.GetComponent<UGUIDrag>() != null)
                chooseTrans.parent.GetComponent<UGUIDrag>().enabled = true;
        }
    }

    /// <summary>
    /// DOKill cancels any slide in progress so two tweens don't move the panel at once; the panel
    /// then reaches anchored Y 310 after one second.
    /// </summary>
    void ShowPenSelectBar()
    {
        gameInCanvas.GetComponent<RectTransform>().DOKill();
        gameInCanvas.GetComponent<RectTransform>().DOAnchorPosY(310, 1.0f);
    }

    void Update()
    {
        // Frame time builds up until the timer reaches 15 seconds; on the next frame the timer
        // resets to 0 and nextParticle is activated.
        if (timer < 15.0f)
        {
            timer += Time.deltaTime; //满15S出现粒子

        }else
        {
            timer = 0;
            nextParticle.gameObject.SetActive(true);
        }
        


        if (drawing)
        {
           
            // Runs on every frame the left button is held, not only on the frame it is pressed.
            if (Input.GetMouseButton(0))
            {
                Vector3 mp = Input.mousePosition;
                Vector3 worldPos = Camera.main.ScreenToWorldPoint(mp);
                // Becomes true only if one of the point hits on the Pattern layer is the pattern
                // itself; sticker colliders are also put on that layer in OnEndDragAction and
                // don't count.
                bool inPattern = false;

                //检测是否都是对画图层级的物体
                RaycastHit2D[] raycastHit2Ds =
                    Physics2D.RaycastAll(worldPos, Vector2.zero, 0f, 1 << LayerMask.NameToLayer("Pattern"));
                if (raycastHit2Ds != null)
                {
                    
                    if (raycastHit2Ds.Length > 0)
                    {
                        for (int i = 0; i < raycastHit2Ds.Length; i++)
                        {
                            Debug.Log("ray hit: " + raycastHit2Ds[i].collider.gameObject.name);

                            if (raycastHit2Ds[i].collider.gameObject.transform == pattern)
                            {
                                inPattern = true;
                            }
                        }
                    }
                }
            
           


                // Over the pattern the particle follows the pointer and starts if idle; off it,
                // the particle stops but its object stays active.
                if (inPattern)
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
                    drawPartical.GetComponent<ParticleSystem>().Stop();
                }
            }
            // Release stops the particle even when the pointer was already off the pattern.
            if (Input.GetMouseButtonUp(0))
            {
                drawPartical.GetComponent<ParticleSystem>().Stop();
            }
        }
    }

    /// <summary>
    /// Raised by a sticker's UGUIDragerCheck during a drag; only a hover over the pattern sets the
    /// flag that OnEndDragAction reads.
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
    /// Clears the flag only when leaving the pattern; leaving any other object leaves it as it was.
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
    /// Subscribes each sticker item to the drag start and drag end handlers, and makes a click on
    /// it slide the panel up; handlers are added, not replaced.
    /// </summary>
    private void AddStickerDragEvents(Transform stickerContent)
    {
        foreach (Transform item in stickerContent)
        {
            item.GetComponent<UGUIDrag>().OnPrevBeginDragAction += OnPrevBeginDragAction;
            item.GetComponent<UGUIDrag>().OnEndDragAction += OnEndDragAction;
            item.GetComponent<ScrollRectDragItem>().onToolClick.AddListener(() =>
            {
                showPenSelectBar();
            });
        }
    }


    /// <summary>
    /// Plays the selection sound as a drag begins, whether or not the sticker is dropped on the
    /// pattern later.
    /// </summary>
    public void OnPrevBeginDragAction(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData pointerEventData)
    {
        AudioManager.Instance.PlaySoundEffect("sticker_selection_sound",1f,0f,true);
    }
   

    public void OnEndDragAction(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData pointerEventData)
    {
        // True only if the last hover event during this drag was over the pattern.
        if (stickerInPattern)
        {
            addedStickNumber++;
            Debug.Log(drag.name + "-----------");
            // The prefab is found by the dragged item's name, so an item named 3 loads
            // Prefab/Sticker/sticker3.
            Transform stickerPrefab = Resources.Load<Transform>("Prefab/Sticker/sticker" + drag.name);
            Transform stickerTrans = Instantiate(stickerPrefab);
            // Assigning parent keeps the world position; the position is then set to where the UI
            // item was dropped.
            stickerTrans.parent = bodyTrans.Find("stickers");
            stickerTrans.GetComponent<SpriteRenderer>().sprite = drag.GetComponent<Image>().sprite;
            stickerTrans.GetComponent<SpriteRenderer>().sortingOrder = stickerPrefab.GetComponent<SpriteRenderer>().sortingOrder+addedStickNumber;
            stickerTrans.GetComponent<SpriteRenderer>().enabled = true;
            stickerTrans.position = drag.transform.position;
            stickerTrans.gameObject.SetActive(true);
            // The sprite goes on the Share layer, while its collider child goes on the Pattern
            // layer.
            stickerTrans.gameObject.layer = LayerMask.NameToLayer("Share");
            // Dividing by the body's x scale cancels it: with body scale 2 the sticker gets local
            // scale 0.5, keeping world size 1 if the stickers node is unscaled.
            stickerTrans.localScale = Vector3.one * (1f / bodyTrans.localScale.x);
            // 拖拽事件
            stickerTrans.GetComponent<SpriteDrag>().OnEndDragAction += OnEndDrag;
            // 碰撞退出事件
            stickerTrans.Find("collider").gameObject.layer = LayerMask.NameToLayer("Pattern");
            // Trigger enter and exit keep the Sticker's isInPattern flag current, which OnEndDrag
            // reads when the placed sticker is dragged again.
            TriggerEvent trigger = stickerTrans.Find("collider").GetComponent<TriggerEvent>();
            trigger.onTriggerExit2D += OnTriggerExit;
            // 碰撞进入事件
            trigger.onTriggerEnter2D += OnTriggerEnter;

            AudioManager.Instance.PlaySoundEffect("sticker_place_sound",1f,0f,true);
            UIManager.instance.ShowParticle3D(transform, drag.transform.position, "Particle/Prefab/boomstar");

        }

        // Every drop, placed or not, returns the UI item to its place and clears the flag for the
        // next drag.
        drag.BackPosition();
        stickerInPattern = false;
    }

    /// <summary>
    /// The TriggerEvent sits on the collider child, so the Sticker is looked up on its parent.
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
    /// Turns SpriteDrag on or off for every placed sticker under the stickers node; sticker mode
    /// turns it on and the drawing tools turn it off.
    /// </summary>
    private void EnableDragSticker(bool enable)
    {
        foreach (Transform tran in bodyTrans.Find("stickers"))
        {
            tran.GetComponent<SpriteDrag>().enabled = enable;
        }

    }

    /// <summary>
    /// Sets the owning sticker's flag on any trigger entry, whatever the other collider belongs to.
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
    // 拖拽结束
    public void OnEndDrag(SpriteDrag sd, bool tempB)
    {
        // A sticker released while flagged inside stays and plays a sound; otherwise it is
        // destroyed. Integer Random.Range excludes its upper bound, so only sticker1 or sticker2
        // plays.
        if (sd.GetComponent<Sticker>().isInPattern)
        {
            AudioPlayer.Instance.PlaySound("sticker" + UnityEngine.Random.Range(1, 3), 1f, 0);

            return;
        }
        Destroy(sd.gameObject);
    }


    public void OnToggleChange(Toggle toggle)
    {
        // The bar box child with the toggle's name is shown or hidden with the toggle; only
        // turning a toggle on changes the active tool.
        barBoxTrans.Find(toggle.name).gameObject.SetActive(toggle.isOn);
        if (toggle.isOn)
        {
            gameInCanvas.GetComponent<RectTransform>().DOKill();
            gameInCanvas.GetComponent<RectTransform>().DOAnchorPosY(310, 1.0f);
            switch (toggle.name)
            {
                case "Sticker":
                    // Sticker mode disables both input components, so nothing is painted while
                    // stickers are dragged.
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = false;  
                    scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = false;   
                    AudioPlayer.Instance.PlayEnglishVoice("sticker");
                    EnableDragSticker(true);
                    drawing = false;
                    StopBrushSound();
                    break;
                case "Crayon":
                    // Crayon paints with pen texture 0 on the color canvas and damp 1, and puts
                    // the texture canvas in erase mode.
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().SetPenTex(0);
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = true; //可以画
                    scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = true;
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().isErase = false;
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().drawLerpDamp = 1f;
                    
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().isErase = true;
                    AudioPlayer.Instance.PlayEnglishVoice("brush");
                    EnableDragSticker(false);
                    drawing = true;
                    StopBrushSound();
                    break;
                case "Pencil":
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().SetPenTex(1);
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = true;
                    scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = true;
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().isErase = false;
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().isErase = true;
                    AudioPlayer.Instance.PlayEnglishVoice("brush");
                    // Pencil uses damp 0.02 where Crayon uses 1; Twinkle doesn't set the damp, so
                    // it keeps the value from the last tool.
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().drawLerpDamp = 0.02f;
                    EnableDragSticker(false);
                    drawing = true;
                    StopBrushSound();
                    break;
                case "Twinkle":
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().SetPenTex(1);
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = true;
                    scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = true;
                    // Twinkle swaps the roles: the color canvas erases and the texture canvas
                    // paints with the current glitter texture.
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().isErase = true;
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().isErase = false;
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().sourceTexture =
                        seledTwinkle;
                    StopBrushSound();
                    scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().brushPre = "glitter";
                    AudioPlayer.Instance.PlayEnglishVoice("glitter");
                    EnableDragSticker(false);
                    drawing = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Same slide as ShowPenSelectBar; the sticker item click listeners call this one.
    /// </summary>
    private void showPenSelectBar()
    {
        gameInCanvas.GetComponent<RectTransform>().DOKill();
        gameInCanvas.GetComponent<RectTransform>().DOAnchorPosY(310, 1.0f);
    }

    /// <summary>
    /// Stops the brush sound on both input components; each tool switch and OnDestroy call it.
    /// </summary>
    void StopBrushSound()
    {
        scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().StopBrushSound();
        scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().StopBrushSound();
    }

    public void OnPenSelect(Toggle toggle)
    {
        ShowPenSelectBar();
        if (toggle.isOn)
        {
            GameData.Instance.IsshowThreeTimeAD();
            // The chosen swatch is raised 20 units, and lowered back to 0 when deselected.
            toggle.transform.Find("Background").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20f);
            // The Background sprite name is both the penColors key and the voice clip name.
            string color = toggle.transform.Find("Background").GetComponent<Image>().sprite.name;
            Debug.Log(color);
            // Indexing throws KeyNotFoundException if the sprite name isn't one of the dictionary
            // keys.
            scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().penColor = penColors[color];

            AudioPlayer.Instance.PlayEnglishVoice(color);
            
        }
        else
        {
            toggle.transform.Find("Background").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }

    // 闪闪笔颜色选择
    public void OnTwinkleSelect(Toggle toggle)
    {
       
        ShowPenSelectBar();
        if (toggle.isOn)
        {
            GameData.Instance.IsshowThreeTimeAD();
            toggle.transform.Find("Background").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20f);
            // 改变闪笔颜色
            Debug.Log("Image/Draw/Twinkle/" + toggle.transform.Find("Background").GetComponent<Image>().sprite.name);
            // The texture is also pushed to the texture canvas right away, so the new glitter
            // color applies at once if Twinkle is active; otherwise the Twinkle case applies it
            // later.
            seledTwinkle =
                Resources.Load<Texture>("Image/Draw/Twinkle/" +
                                        toggle.transform.Find("Background").GetComponent<Image>().sprite.name);
            scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().sourceTexture = seledTwinkle;
           
        }
        else
        {
            toggle.transform.Find("Background").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }

    //上下
    public void OnClickTop(SpriteTouch spriteTouch)
    {
        // Slides the panel to anchored Y 270, the position other than the 310 used when a tool or
        // pen is chosen.
        gameInCanvas.GetComponent<RectTransform>().DOKill();
        gameInCanvas.GetComponent<RectTransform>().DOAnchorPosY(270, 1.0f);
    }


    // 设置画布大小
    public void SetScribbleSize()
    {
        // 绘画层 设置X,Y的大小

        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasWidth = 730;
        // Both canvases get the same 730 by 730 size, so strokes on the two layers line up.
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasHeight = 730;
        scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasWidth = 730;
        scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().canvasHeight = 730;
    }

    #region 前往分享

    /// <summary>
    /// Saves shareCam's view under a name built from the current time, then opens the share page
    /// under the object named Canvas.
    /// </summary>
    public void NextBtnClick(Button button)
    {
        string timeNow = DateTime.Now.ToString("yyyyMMddHHmmsss");
        ScreenShotCon.instance.ShotTexSaveToPhoto(shareCam, timeNow); //生成贴图到本地相册

        UIManager.instance.showSharepage(GameObject.Find("Canvas").transform);
    }

    #endregion


    public void QuitBtnClick(Button button)
    {
        // Shows an interstitial with the homepage tag before loading the Start scene.
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("homepage");
        SceneManager.LoadScene("Start");
    }


    /// <summary>
    /// Stops brush sounds and unsubscribes the ad handlers that Start added.
    /// </summary>
    void OnDestroy()
    {
        StopBrushSound();
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;

    }


}
