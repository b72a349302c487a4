/*
 * Runs one room's puzzle state from two kinds of input: UseItem, which takes an inventory item
 * name, and GimmicAction, which takes the name of a tapped object. Item selection is kept as
 * Use/Up flag pairs. The reactions read those pairs, clear them once an item is spent and call
 * IM.UseItemViewDisable. With the vase selected, the water is set. With the stone selected after
 * that, the ring key is shown. With the key selected, the keyhole sends Flg true to the door.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt15 : MonoBehaviour {
    public BtnManager     BM;
    public UiManager      UM;
    public ItemManager    IM;
    public GameObject     DoorObj;

    /// <summary>
    /// Each item has a Use/Up pair. The reactions treat either flag as "item selected", so the
    /// first UseItem press on an item is enough to use it.
    /// </summary>
    bool VaseUseFlg;
    bool VaseUpFlg;
    bool StoneUseFlg;
    bool StoneUpFlg;
    bool KeyUseFlg;
    bool KeyUpFlg;
    
    public tk2dSprite PoolSprite;
    
    /// <summary>
    /// Set by the vase step. It stops that step from repeating and is required before the stone
    /// step can run.
    /// </summary>
    bool WaterSetFlg;
    public GameObject VaseUpWaterObj;
    public GameObject VaseStoneObj;
    public tk2dSprite VaseUpWaterSprite;
    
    public GameObject WaterRingKeyObj;
    public GameObject KeyHoleObj;
    
    
    void Start ()
    {
    }



    /// <summary>
    /// Repeated calls with the same name step that item's pair (false,false) → (false,true) →
    /// (true,true) → (false,false). A pair of (true,false) matches no branch and stays unchanged.
    /// </summary>
    void UseItem(string SpriteName)
    {
        if(SpriteName == "item_vase_04")
        {
            if(!VaseUseFlg && !VaseUpFlg)
            {
                VaseUpFlg = true;
            }
            else if(!VaseUseFlg && VaseUpFlg)
            {
                VaseUseFlg = true;
            }
            else if(VaseUseFlg && VaseUpFlg)
            {
                VaseUseFlg = false;
                VaseUpFlg = false;
            }
        }

        if(SpriteName == "item_stone")
        {
            if(!StoneUseFlg && !StoneUpFlg)
            {
                StoneUpFlg = true;
            }
            else if(!StoneUseFlg && StoneUpFlg)
            {
                StoneUseFlg = true;
            }
            else if(StoneUseFlg && StoneUpFlg)
            {
                StoneUseFlg = false;
                StoneUpFlg = false;
            }
        }

        if(SpriteName == "item_key")
        {
            if(!KeyUseFlg && !KeyUpFlg)
            {
                KeyUpFlg = true;
            }
            else if(!KeyUseFlg && KeyUpFlg)
            {
                KeyUseFlg = true;
            }
            else if(KeyUseFlg && KeyUpFlg)
            {
                KeyUseFlg = false;
                KeyUpFlg = false;
            }
        }
    }

    

    /// <summary>
    /// Item1, Item2 and Item3 act without checking any item flag. Only Door, VasewUp and KeyHole
    /// pass through a method that checks the selection.
    /// </summary>
    void GimmicAction(string GimmicName)
    {
        if(GimmicName == "Door")
        {
            DoorObj.SendMessage("DoorMove");
        }
        if(GimmicName == "Item1")
        {
            PoolSprite.SetSprite("pool_02");
        }

        if(GimmicName == "VasewUp")
        {
            WaterSetAction();
        }
        if(GimmicName == "Item2")
        {
            VaseStoneObj.SetActive(false);
        }
        if(GimmicName == "Item3")
        {
            WaterRingKeyObj.SetActive(false);
        }

        if(GimmicName == "KeyHole")
        {
            KeyOpen();
        }
    }



    void KeyOpen()
    {
        // Clearing both flags after use leaves the key at (false,false), the state the next
        // UseItem press starts from.
        if(KeyUseFlg || KeyUpFlg)
        {
            // 鍵を使ったとき . mp3
            AudioController.Play("ドアに鍵を使ったとき");

            DoorObj.SendMessage("Flg",true);
            
            KeyUseFlg = false;
            KeyUpFlg  = false;
            IM.UseItemViewDisable("item_key");

            // With its collider off, the keyhole can no longer register a tap, so the unlock runs
            // at most once.
            KeyHoleObj.collider.enabled = false;
        }
    }



    void WaterSetAction()
    {
        // && binds tighter than ||, so this reads (VaseUse && !WaterSet) || (VaseUp && !WaterSet).
        // The vase step runs only while no water is set.
        if(VaseUseFlg && !WaterSetFlg || VaseUpFlg && !WaterSetFlg)
        {
            // 水 . mp3
            AudioController.Play("水");
        
            WaterSetFlg = true;
            VaseUpWaterObj.renderer.enabled = false;
            VaseStoneObj.SetActive(true);
            // sec is 1. GoAlpha255 adds half of Time.deltaTime each frame, so the fade-in lasts
            // about 2 seconds. The empty lambda is a no-op callback.
            StartCoroutine(GoAlpha255(VaseUpWaterSprite,1,()=>{}));
  
        }
        
        // This block runs after the vase block in the same call. If vase and stone are both
        // selected, one tap does both steps. Otherwise the stone works only once WaterSetFlg is
        // true.
        if(StoneUseFlg && WaterSetFlg || StoneUpFlg && WaterSetFlg)
        {
            // 水 . mp3
            AudioController.Play("水");
        
            StoneUseFlg = false;
            StoneUpFlg  = false;
            IM.UseItemViewDisable("item_stone");
            
            WaterRingKeyObj.SetActive(true);
            VaseUpWaterSprite.SetSprite("water_02");
        }
    }



    public void BackBtnAction()
    {
    }



    /// <summary>
    /// Clears both flags of the named item and does nothing else. Names that are not listed are
    /// ignored.
    /// </summary>
    public void ItemUseFlgOff(string SpriteName)
    {
        if(SpriteName == "item_vase_04")
        {
            VaseUseFlg = false;
            VaseUpFlg  = false;
        }
        if(SpriteName == "item_stone")
        {
            StoneUseFlg = false;
            StoneUpFlg  = false;
        }
        if(SpriteName == "item_key")
        {
            KeyUseFlg = false;
            KeyUpFlg  = false;
        }
    }



    #region Adult-from and Child-fromで使う

    // スプライトをだんだん透明にする
    public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, System.Action cb)
    {
        var aTime = 0f;
      
        // The time step is halved, so the fade takes about 2*sec seconds. Alpha is 1 - aTime /
        // sec, from 1 down to 0, and it can end slightly below zero.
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
        // Alpha is aTime / sec, rising from 0 toward 1. With sec 1 at 60 fps each frame adds about
        // 0.0083, which takes roughly 120 frames, and the last step can end slightly above 1. The
        // callback runs once after the loop, and a null callback is skipped.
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
