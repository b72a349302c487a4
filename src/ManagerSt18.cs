/*
 * Runs a clock-board room. The short and long spears are placed on the board to add hands Stick2
 * and Stick3 beside Stick1. Once both are placed, taps on the hands turn them. Each tap turns a
 * hand 30 degrees clockwise, and hand positions 6, 6 and 3 send Flg true to the door. UseItem
 * cycles Use/Up flag pairs for each item, and ItemUseFlgOff clears them.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt18 : MonoBehaviour {
    public BtnManager     BM;
    public UiManager      UM;
    public ItemManager    IM;
    public GameObject     DoorObj;
    
    bool MemoUseFlg;
    bool MemoUpFlg;
    bool SpearShortUseFlg;
    bool SpearShortUpFlg;
    bool SpearLongUseFlg;
    bool SpearLongUpFlg;
    
    public GameObject ClockBoardObj;
    public GameObject[] Stick1Obj;
    public GameObject[] Stick2Obj;
    public GameObject[] Stick3Obj;
    
    /// <summary>
    /// Index 0 records the short spear placed (Stick2) and index 1 the long spear placed (Stick3).
    /// Both must be true before the hands can be turned.
    /// </summary>
    bool[] StickSetFlg = new bool[2];
    /// <summary>
    /// Hand positions 0 to 11 for Stick1, Stick2 and Stick3. Each step is -30 degrees about z.
    /// </summary>
    int[] StickRotationCnt = new int[3];
    
    
    
    void Start ()
    {
    }



    /// <summary>
    /// Repeated calls with the same name step that item's pair (false,false) → (false,true) →
    /// (true,true) → (false,false). The memo's name string includes " 1".
    /// </summary>
    void UseItem(string SpriteName)
    {
        if(SpriteName == "item_memo_s 1")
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

        
        if(SpriteName == "item_spear_short")
        {
            if(!SpearShortUseFlg && !SpearShortUpFlg)
            {
                SpearShortUpFlg = true;
            }
            else if(!SpearShortUseFlg && SpearShortUpFlg)
            {
                SpearShortUseFlg = true;
            }
            else if(SpearShortUseFlg && SpearShortUpFlg)
            {
                SpearShortUseFlg = false;
                SpearShortUpFlg = false;
            }
        }

        
        if(SpriteName == "item_spear_long")
        {
            if(!SpearLongUseFlg && !SpearLongUpFlg)
            {
                SpearLongUpFlg = true;
            }
            else if(!SpearLongUseFlg && SpearLongUpFlg)
            {
                SpearLongUseFlg = true;
            }
            else if(SpearLongUseFlg && SpearLongUpFlg)
            {
                SpearLongUseFlg = false;
                SpearLongUpFlg = false;
            }
        }
    }

    

    void GimmicAction(string GimmicName)
    {
        if(GimmicName == "Door")
        {
            DoorObj.SendMessage("DoorMove");
        }

        if(GimmicName == "ClockBoard")
        {
            StickSet();
        }
        
        // Stick names are 1-based, and StickAction maps Num 1 to 3 onto indexes 0 to 2.
        if(GimmicName == "Stick1")
        {
            StickAction(1);
        }
        if(GimmicName == "Stick2")
        {
            StickAction(2);
        }
        if(GimmicName == "Stick3")
        {
            StickAction(3);
        }
    }



    void StickAction(int Num)
    {
        if(Num == 1)
        {
            // The counter wraps after 11. Every object in the group gets the same angle. For
            // example, count 3 gives -90 degrees and count 6 gives -180 degrees.
            StickRotationCnt[0]++;
            if(StickRotationCnt[0]==12)
            {
                StickRotationCnt[0]=0;
            }
            for(var a=0; a<Stick1Obj.Length; a++)
            {
                Stick1Obj[a].transform.eulerAngles = new Vector3(0f,0f,-30*StickRotationCnt[0]);
            }
        }
        
        if(Num == 2)
        {
            StickRotationCnt[1]++;
            if(StickRotationCnt[1]==12)
            {
                StickRotationCnt[1]=0;
            }
            for(var b=0; b<Stick2Obj.Length; b++)
            {
                Stick2Obj[b].transform.eulerAngles = new Vector3(0f,0f,-30*StickRotationCnt[1]);
            }
        }
        
        if(Num == 3)
        {
            StickRotationCnt[2]++;
            if(StickRotationCnt[2]==12)
            {
                StickRotationCnt[2]=0;
            }
            for(var c=0; c<Stick3Obj.Length; c++)
            {
                Stick3Obj[c].transform.eulerAngles = new Vector3(0f,0f,-30*StickRotationCnt[2]);
            }
        }
        
        
        
        // Checked after every turn. It matches when Stick1 and Stick2 are at -180 degrees and
        // Stick3 is at -90 degrees. Only the [0] colliders are turned off, then the door is
        // flagged and the screen backs out of ClockBoard.
        if(StickRotationCnt[0]==6 && StickRotationCnt[1]==6 && StickRotationCnt[2]==3)
        {
            Stick1Obj[0].collider.enabled = false;
            Stick2Obj[0].collider.enabled = false;
            Stick3Obj[0].collider.enabled = false;
            DoorObj.SendMessage("Flg",true);
            
            BM.BackBtnOnMouseDown("ClockBoard");
        }
    }
    
    
    
    void StickSet()
    {
        // Both spear blocks can run in one call if both spears are selected. The Stick2Obj and
        // Stick3Obj arrays each need at least two elements.
        if(SpearShortUseFlg || SpearShortUpFlg)
        {
            IM.UseItemViewDisable("item_spear_short");
            SpearShortUseFlg = false;
            SpearShortUpFlg  = false;
            Stick2Obj[0].SetActive(true);
            Stick2Obj[1].SetActive(true);
            StickSetFlg[0] = true;
        }
        if(SpearLongUseFlg || SpearLongUpFlg)
        {
            IM.UseItemViewDisable("item_spear_long");
            SpearLongUseFlg = false;
            SpearLongUpFlg  = false;
            Stick3Obj[0].SetActive(true);
            Stick3Obj[1].SetActive(true);
            StickSetFlg[1] = true;
        }
        
        
        // Turning is enabled only after both spears are placed, whichever order they came in. The
        // board collider is then turned off, so StickSet is not reached again.
        if(StickSetFlg[0] && StickSetFlg[1])
        {
            Stick1Obj[0].collider.enabled = true;
            Stick2Obj[0].collider.enabled = true;
            Stick3Obj[0].collider.enabled = true;
            ClockBoardObj.collider.enabled = false;
        }
    }



    public void BackBtnAction()
    {
    }



    public void ItemUseFlgOff(string SpriteName)
    {
        if(SpriteName == "item_memo_s 1")
        {
            MemoUseFlg = false;
            MemoUpFlg  = false;
        }
        if(SpriteName == "item_spear_short")
        {
            SpearShortUseFlg = false;
            SpearShortUpFlg  = false;
        }
        if(SpriteName == "item_spear_long")
        {
            SpearLongUseFlg = false;
            SpearLongUpFlg  = false;
        }
    }



    #region Adult-from and Child-fromで使う
    
    // スプライトをだんだん透明にする
    public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
    {
        // Alpha goes from 1 toward 0 as 1 - aTime / sec. Time.deltaTime is halved, so sec 1 takes
        // about 2 seconds, and the last value can fall below 0.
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
