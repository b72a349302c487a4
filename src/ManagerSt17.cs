/*
 * Runs a room built around a three-dial box and a bow. The arrow and bow are combined into
 * "bow_and_arrow", which shows BowSSObj. BowAction alternates between firing the current ArrowSS
 * animation and loading a fresh ArrowSS from Resources. Target calls ArrowOkAction when an ArrowSS
 * hits it. That call opens the door flag and stops any further shots. The box dials run from 0 to
 * 11 and open the box as soon as they read 4, 0, 8.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt17 : MonoBehaviour {
    public BtnManager     BM;
    public UiManager      UM;
    public ItemManager    IM;
    public GameObject     DoorObj;

    bool ArrowUseFlg;
    bool ArrowUpFlg;
    bool BowUseFlg;
    bool BowUpFlg;
    bool ArrowBowUseFlg;
    bool ArrowBowUpFlg;

    /// <summary>
    /// True while the BoxUp close-up is open, so that BackBtnAction knows to return to BoxSS.
    /// </summary>
    bool BoxUpFlg;
    public GameObject[] BtnObj;
    public tk2dSprite[] NumSprite;
    public GameObject BoxCoverObj;
    public GameObject BoxUpObj;
    public GameObject Item2Obj;

    public UnityEngine.Animation ArrowAnime;
    public GameObject BowSSObj;
    public UnityEngine.Animation TargetAnime;
    
    /// <summary>
    /// Three dial values, each 0 to 11, shown through NumSprite.
    /// </summary>
    int[] NumCnt = new int[3];
    /// <summary>
    /// Starts true, so the first BowSS tap fires the assigned ArrowAnime and does not spawn a new
    /// arrow. Each tap then flips it.
    /// </summary>
    bool BowSetFlg = true;
    /// <summary>
    /// Set once the target is hit. After that, BowAction does nothing.
    /// </summary>
    bool ArrowOkFlg;
    
    
    
    
    void Start ()
    {
    }



    void UseItem(string SpriteName)
    {
        if(SpriteName == "item_arrow")
        {
            if(!ArrowUseFlg && !ArrowUpFlg)
            {
                ArrowUpFlg = true;
            }
            else if(!ArrowUseFlg && ArrowUpFlg)
            {
                ArrowUseFlg = true;
            }
            else if(ArrowUseFlg && ArrowUpFlg)
            {
                ArrowUseFlg = false;
                ArrowUpFlg = false;
            }
        }

        if(SpriteName == "item_bow")
        {
            if(!BowUseFlg && !BowUpFlg)
            {
                BowUpFlg = true;
            }
            else if(!BowUseFlg && BowUpFlg)
            {
                BowUseFlg = true;
            }
            else if(BowUseFlg && BowUpFlg)
            {
                BowUseFlg = false;
                BowUpFlg = false;
            }
        }

        // Unlike the other items, this one also shows BowSSObj on the first press and hides it on
        // the third.
        if(SpriteName == "bow_and_arrow")
        {
            if(!ArrowBowUseFlg && !ArrowBowUpFlg)
            {
                ArrowBowUpFlg = true;
                BowSSObj.SetActive(true);
            }
            else if(!ArrowBowUseFlg && ArrowBowUpFlg)
            {
                ArrowBowUseFlg = true;
            }
            else if(ArrowBowUseFlg && ArrowBowUpFlg)
            {
                ArrowBowUseFlg = false;
                ArrowBowUpFlg = false;
                BowSSObj.SetActive(false);
            }
        }
    }

    

    void GimmicAction(string GimmicName)
    {
        if(GimmicName == "Door")
        {
            DoorObj.SendMessage("DoorMove");
        }
        if(GimmicName == "Btn1")
        {
            BtnChange(0);
        }
        if(GimmicName == "Btn2")
        {
            BtnChange(1);
        }
        if(GimmicName == "Btn3")
        {
            BtnChange(2);
        }
        if(GimmicName == "BowSS")
        {
            // Runs as a coroutine because each branch waits 0.6 seconds before the bow takes taps
            // again.
            StartCoroutine(BowAction());
        }
        
        // The pairing is crossed. Tapping the arrow needs the bow selected, and tapping the bow
        // needs the arrow selected. Either way both are spent for IM.ItemGet(3).
        if(GimmicName == "ArrowUp")
        {
            ArrowBowDokking1();
        }
        if(GimmicName == "BowUp")
        {
            ArrowBowDokking2();
        }
        if(GimmicName == "BoxUp")
        {
            BoxUpFlg = true;
            BM.BackBtnOnMouseDown("BoxSS");
            BM.UpScreen("BoxUp");
        }
    }



    // アローボウドッキング1
    void ArrowBowDokking1()
    {
        // Both source items are cleared whichever one was selected, so the combined item replaces
        // them in one step.
        if(BowUseFlg || BowUpFlg)
        {
            ArrowUseFlg = false;
            ArrowUpFlg  = false;
            IM.UseItemViewDisable("item_arrow");
            
            BowUseFlg = false;
            BowUpFlg  = false;
            IM.UseItemViewDisable("item_bow");
            
            IM.ItemGet(3);
        }
    }
    
    
    
    // アローボウドッキング2
    void ArrowBowDokking2()
    {
        if(ArrowUseFlg || ArrowUpFlg)
        {
            ArrowUseFlg = false;
            ArrowUpFlg  = false;
            IM.UseItemViewDisable("item_arrow");
            
            BowUseFlg = false;
            BowUpFlg  = false;
            IM.UseItemViewDisable("item_bow");
            
            IM.ItemGet(3);
        }
    }



    // 矢当たったとき
    public void ArrowOkAction()
    {
        // Called from Target on a hit by an object named "ArrowSS". The door is flagged and
        // ArrowOkFlg is set, which blocks every later BowAction.
        MyException.Disable(BowSSObj);
        ArrowAnime.Stop();
        ArrowBowUseFlg = false;
        ArrowBowUpFlg  = false;
        IM.UseItemViewDisable("bow_and_arrow");
        TargetAnime.Stop();
        
        DoorObj.SendMessage("Flg",true);
        ArrowOkFlg = true;
    }



    IEnumerator BowAction()
    {
        if(!ArrowOkFlg)
        {
            if(!BowSetFlg)
            {
                // This branch reloads. A new ArrowSS is loaded from Resources and parented to the
                // bow. Its name is set to "ArrowSS" because Target matches the hit on that exact
                // name.
                BowSSObj.collider.enabled = false;
                ArrowAnime = (UnityEngine.Animation)Instantiate(Resources.Load("ArrowSS", typeof(UnityEngine.Animation)),new Vector3(320f, 230f, -16f), new Quaternion(0, 0, 0, 0));
                ArrowAnime.transform.name = "ArrowSS";
                ArrowAnime.transform.parent = BowSSObj.transform;
                ArrowAnime.gameObject.transform
                    .eulerAngles = new Vector3(0,0,-90);
                // The spawn position passed to Instantiate is replaced here. Local x and y are
                // zeroed and the z depth is kept, so the arrow sits on the bow.
                ArrowAnime.gameObject.transform
                    .localPosition = new Vector3(0,0,ArrowAnime.gameObject.transform.localPosition.z);
                
                BowSetFlg = true;
                
                // The collider stays off for 0.6 seconds, so rapid taps cannot reload or fire
                // twice while the arrow is being set.
                yield return new WaitForSeconds(0.6f);
                BowSSObj.collider.enabled = true;
            }
            else if(BowSetFlg)
            {
                BowSSObj.collider.enabled = false;
                // This branch fires the arrow animation already in ArrowAnime. The next tap
                // reloads through the branch above.
                ArrowAnime.Play();
                
                BowSetFlg = false;
        
                yield return new WaitForSeconds(0.6f);
                BowSSObj.collider.enabled = true;
            }
        }
    }



    // テンキーボード
    void BtnChange(int Num)
    {
        // uiボタンとテンキー . mp3
        AudioController.Play("uiボタンとテンキー");

        NumCnt[Num]++;
        // Wraps at 12, so each dial shows 0 to 11. For example, 11 becomes 12 and is reset to 0,
        // and the sprite named "0" is shown.
        if(NumCnt[Num]==12)
        {
            NumCnt[Num]=0;
        }
        
        NumSprite[Num].SetSprite(NumCnt[Num].ToString());

        // The code is checked on every press, with no OK button. On 4, 0, 8 the dials and box
        // close-up lose their colliders. The cover is hidden and Item2Obj is shown.
        if(NumCnt[0]==4 && NumCnt[1]==0 && NumCnt[2]==8)
        {
            for(var a=0; a<BtnObj.Length; a++)
            {
                BtnObj[a].collider.enabled = false;
            }
            BoxUpObj.collider.enabled = false;
            BoxCoverObj.SetActive(false);
            Item2Obj.SetActive(true);
            BM.BackBtnOnMouseDown("BoxUp");
            // The flag is cleared before returning to BoxSS, so a later BackBtnAction does not
            // switch screens again.
            BoxUpFlg = false;
            BM.UpScreen("BoxSS");
        }
    }



    public void BackBtnAction()
    {
        if(BoxUpFlg)
        {
            BM.UpScreen("BoxSS");
            BoxUpFlg = false;
        }
    }



    /// <summary>
    /// The bow_and_arrow case also hides BowSSObj, so deselecting the combined item removes the bow
    /// view.
    /// </summary>
    public void ItemUseFlgOff(string SpriteName)
    {
        if(SpriteName == "item_arrow")
        {
            ArrowUseFlg = false;
            ArrowUpFlg  = false;
        }
        if(SpriteName == "item_bow")
        {
            BowUseFlg = false;
            BowUpFlg  = false;
        }
        if(SpriteName == "bow_and_arrow")
        {
            ArrowBowUseFlg = false;
            ArrowBowUpFlg  = false;
            BowSSObj.SetActive(false);
        }
    }



    #region Adult-from and Child-fromで使う

    // スプライトをだんだん透明にする
    public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
    {
        // Alpha goes from 1 toward 0 as 1 - aTime / sec. Each frame adds half of Time.deltaTime,
        // so sec 1 takes about 2 seconds, and the last value can go below 0.
        var aTime = 0f;
      
        while(aTime < sec)
        {
            aTime += Time.deltaTime / 2;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1-aTime/sec);
            
            yield return 0;
        }
        if(cb != null) cb();
        
        yield return 0;
    }
    
    // スプライトをだんだん表示する
    public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, System.Action cb)
    {
        // Alpha rises as aTime / sec and can end slightly above 1. A non-null cb runs once after
        // the loop.
        var aTime = 0f;
        
        while(aTime < sec)
        {
            aTime += Time.deltaTime / 2;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime/sec);
            
            yield return 0;
        }
        if(cb != null) cb();
        
        yield return 0;
    }
    #endregion
}
