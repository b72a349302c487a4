/*
 * Runs one room with two dial puzzles and several item combinations. UseItem cycles Use/Up flag
 * pairs for four items. GimmicAction maps tapped object names to the handlers. Code 1-7 on the box
 * dials opens the treasure box. Code 3-0 on the other dials sends Flg true to the door. Combining
 * memo and black paper yields item 4, and the jewel on the plate reveals Item1Obj. TresureBoxUpFlg
 * records whether the box close-up is open, so that BackBtnAction returns to the TresureBox
 * screen.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt16 : MonoBehaviour {
    public BtnManager     BM;
    public UiManager      UM;
    public ItemManager    IM;
    public GameObject     DoorObj;

    /// <summary>
    /// True while the TresureBoxUp close-up is open. It is set by the TresureBoxUp tap and cleared
    /// by BoxBtnCheck or BackBtnAction.
    /// </summary>
    bool TresureBoxUpFlg;
    public GameObject[] BoxBtnObj;
    public GameObject  BoxOkBtnObj;
    /// <summary>
    /// Current digit, 0 to 9, of each of the two box dials. It starts at 0 and is shown through
    /// BoxNumSprite.
    /// </summary>
    int[] BoxNumCnt = new int[2];
    public tk2dSprite[] BoxNumSprite;

    public GameObject TresureBoxUpObj;
    public GameObject TresureBoxCoverUpObj;
    public GameObject Item3Obj;
    
    /// <summary>
    /// Use/Up pairs, stepped by UseItem. Either flag of a pair means the item is selected.
    /// </summary>
    bool MemoUseFlg;
    bool MemoUpFlg;
    bool BlkPaperUseFlg;
    bool BlkPaperUpFlg;
    bool JointMemoUseFlg;
    bool JointMemoUpFlg;
    bool JewelUseFlg;
    bool JewelUpFlg;
    
    public GameObject PotUpPaintObj;
    public GameObject PotCoverUpObj;
    public GameObject Item1Obj;

    public GameObject JewelOnObj;
    
    public GameObject[] BtnObj;
    public GameObject  OkBtnObj;
    /// <summary>
    /// Digits of the door dials. They are kept apart from BoxNumCnt, so the two puzzles never share
    /// a count.
    /// </summary>
    int[] NumCnt = new int[2];
    public tk2dSprite[] NumSprite;
    
    
    
    void Start ()
    {
    }



    /// <summary>
    /// Repeated calls with the same name step that item's pair (false,false) → (false,true) →
    /// (true,true) → (false,false). A pair of (true,false) matches no branch.
    /// </summary>
    void UseItem(string SpriteName)
    {
        if(SpriteName == "item_memo_s")
        {
            if(!MemoUseFlg && !MemoUpFlg)
            {
                MemoUpFlg = true;
            }
            else if(!MemoUseFlg && MemoUpFlg)
            {
                MemoUseFlg = true;
            }
            else if(MemoUseFlg && MemoUpFlg)
            {
                MemoUseFlg = false;
                MemoUpFlg = false;
            }
        }
        
        if(SpriteName == "item_blk_paper")
        {
            if(!BlkPaperUseFlg && !BlkPaperUpFlg)
            {
                BlkPaperUpFlg = true;
            }
            else if(!BlkPaperUseFlg && BlkPaperUpFlg)
            {
                BlkPaperUseFlg = true;
            }
            else if(BlkPaperUseFlg && BlkPaperUpFlg)
            {
                BlkPaperUseFlg = false;
                BlkPaperUpFlg = false;
            }
        }
        
        if(SpriteName == "item_joint_paper")
        {
            if(!JointMemoUseFlg && !JointMemoUpFlg)
            {
                JointMemoUpFlg = true;
            }
            else if(!JointMemoUseFlg && JointMemoUpFlg)
            {
                JointMemoUseFlg = true;
            }
            else if(JointMemoUseFlg && JointMemoUpFlg)
            {
                JointMemoUseFlg = false;
                JointMemoUpFlg = false;
            }
        }
        
        if(SpriteName == "item_jewel")
        {
            if(!JewelUseFlg && !JewelUpFlg)
            {
                JewelUpFlg = true;
            }
            else if(!JewelUseFlg && JewelUpFlg)
            {
                JewelUseFlg = true;
            }
            else if(JewelUseFlg && JewelUpFlg)
            {
                JewelUseFlg = false;
                JewelUpFlg = false;
            }
        }
    }

    

    void GimmicAction(string GimmicName)
    {
        if(GimmicName == "Door")
        {
            DoorObj.SendMessage("DoorMove");
        }

        // The flag is set before the screen switch, so a later BackBtnAction knows to return from
        // the close-up.
        if(GimmicName == "TresureBoxUp")
        {
            TresureBoxUpFlg = true;
            BM.BackBtnOnMouseDown("TresureBox");
            BM.UpScreen("TresureBoxUp");
        }
        if(GimmicName == "TenkeyBtn1")
        {
            BoxBtnChange(0);
        }
        if(GimmicName == "TenkeyBtn2")
        {
            BoxBtnChange(1);
        }
        if(GimmicName == "BoxOkBtn")
        {
            BoxBtnCheck();
        }

        // The pairing is crossed. Tapping the memo needs the black paper selected (MemoJoint2),
        // and tapping the black memo needs the memo selected (MemoJoint1).
        if(GimmicName == "MemoUp")
        {
            MemoJoint2();
        }
        if(GimmicName == "BlkMemoUp")
        {
            MemoJoint1();
        }

        if(GimmicName == "PotUpPaint")
        {
            JewelSetOnAction();
        }

        if(GimmicName == "Btn1")
        {
            BtnChange(0);
        }
        if(GimmicName == "Btn2")
        {
            BtnChange(1);
        }
        if(GimmicName == "OkBtn")
        {
            BtnCheck();
        }
    }



    // テンキーボード
    void BtnChange(int Num)
    {
        // Wraps from 9 back to 0. For example, a dial at 9 becomes 10, is reset to 0, and the
        // sprite named "0" is shown. The sprite names are the digit strings.
        NumCnt[Num]++;
        if(NumCnt[Num]==10)
        {
            NumCnt[Num]=0;
        }
        
        NumSprite[Num].SetSprite(NumCnt[Num].ToString());
    }
    
    // テンキーOkボタン
    void BtnCheck()
    {
        // Checked only when OkBtn is tapped, not on each dial press. On success, all dial, OK and
        // door-side colliders are turned off, so the solved code cannot be changed.
        if(NumCnt[0]==3 && NumCnt[1]==0)
        {
            for(var a=0; a<BtnObj.Length; a++)
            {
                BtnObj[a].collider.enabled = false;
            }
            OkBtnObj.collider.enabled = false;
            DoorObj.SendMessage("Flg",true);
            BM.BackBtnOnMouseDown("TenkeySS");
        }
    }
    
    
    
    // お皿に置いたとき
    void JewelSetOnAction()
    {
        // Either jewel flag is enough. Afterwards the plate collider is off and the flags and item
        // view are cleared, so the jewel can be placed once.
        if(JewelUseFlg || JewelUpFlg)
        {
            // フタ開く . mp3
            AudioController.Play("フタ開く");

            JewelOnObj.renderer.enabled = true;
            PotUpPaintObj.collider.enabled = false;
            PotCoverUpObj.SetActive(false);
            Item1Obj.SetActive(true);
            
            JewelUseFlg = false;
            JewelUpFlg  = false;
            IM.UseItemViewDisable("item_jewel");
        }
    }



    /// <summary>
    /// Both methods clear the memo and the black paper, whichever one was selected, before
    /// IM.ItemGet(4). That way both source items are spent in one step.
    /// </summary>
    void MemoJoint1()
    {
        if(MemoUseFlg || MemoUpFlg)
        {
            MemoUseFlg = false;
            MemoUpFlg  = false;
            IM.UseItemViewDisable("item_memo_s");
            
            BlkPaperUseFlg = false;
            BlkPaperUpFlg  = false;
            IM.UseItemViewDisable("item_blk_paper");
            
            IM.ItemGet(4);
        }
    }
    
    /// <summary>
    /// This is the mirror of MemoJoint1, triggered from the memo side. It requires the black paper
    /// to be the selected item.
    /// </summary>
    void MemoJoint2()
    {
        if(BlkPaperUseFlg || BlkPaperUpFlg)
        {
            MemoUseFlg = false;
            MemoUpFlg  = false;
            IM.UseItemViewDisable("item_memo_s");
            
            BlkPaperUseFlg = false;
            BlkPaperUpFlg  = false;
            IM.UseItemViewDisable("item_blk_paper");
            
            IM.ItemGet(4);
        }
    }



    // BOXテンキーボード
    void BoxBtnChange(int Num)
    {
        // uiボタンとテンキー . mp3
        AudioController.Play("uiボタンとテンキー");

        // Same 0 to 9 wrap as BtnChange. Unlike BtnChange, this dial also plays a sound on each
        // press.
        BoxNumCnt[Num]++;
        if(BoxNumCnt[Num]==10)
        {
            BoxNumCnt[Num]=0;
        }
        
        BoxNumSprite[Num].SetSprite(BoxNumCnt[Num].ToString());
    }
    
    // BOXテンキーOkボタン
    void BoxBtnCheck()
    {
        // On 1 and 7 the box is opened. Its dials, close-up tap and OK button all lose their
        // colliders. The cover is hidden and Item3Obj is shown.
        if(BoxNumCnt[0]==1 && BoxNumCnt[1]==7)
        {
            for(var a=0; a<BoxBtnObj.Length; a++)
            {
                BoxBtnObj[a].collider.enabled = false;
            }
            TresureBoxUpObj.collider.enabled = false;
            BoxOkBtnObj.collider.enabled = false;
            TresureBoxCoverUpObj.SetActive(false);
            Item3Obj.SetActive(true);
            BM.BackBtnOnMouseDown("TresureBoxUp");
            // The flag is cleared before the switch back to TresureBox, which leaves the same
            // state a BackBtnAction would. A later back press then does not switch screens again.
            TresureBoxUpFlg = false;
            BM.UpScreen("TresureBox");
        }
    }
    
    
    
    public void BackBtnAction()
    {
        // Acts only while the box close-up is open. When the flag is false, the back press changes
        // nothing here.
        if(TresureBoxUpFlg)
        {
            BM.UpScreen("TresureBox");
            TresureBoxUpFlg = false;
        }
    }



    public void ItemUseFlgOff(string SpriteName)
    {
        if(SpriteName == "item_memo_s")
        {
            MemoUseFlg = false;
            MemoUpFlg  = false;
        }
        if(SpriteName == "item_blk_paper")
        {
            BlkPaperUseFlg = false;
            BlkPaperUpFlg  = false;
        }
        if(SpriteName == "item_joint_paper")
        {
            JointMemoUseFlg = false;
            JointMemoUpFlg  = false;
        }
        if(SpriteName == "item_jewel")
        {
            JewelUseFlg = false;
            JewelUpFlg  = false;
        }
    }



    #region Adult-from and Child-fromで使う
    
    // スプライトをだんだん透明にする
    public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
    {
        // Alpha goes from 1 toward 0 as 1 - aTime / sec. Each frame adds half of Time.deltaTime,
        // so sec 1 lasts about 2 seconds, and the last value can dip below 0.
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
        // Alpha is aTime / sec, rising from 0 and possibly ending a little above 1. A non-null cb
        // runs once after the loop.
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
