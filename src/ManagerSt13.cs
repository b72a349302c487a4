/*
 * Runs a statue-order puzzle and a key door for one room. Tapping a statue body starts
 * HandUpAction, which records that statue's hand number in tap order and locks the body. After
 * five taps the sequence is either accepted, revealing Item1 and playing the key light animation,
 * or rejected, resetting hands, bodies and the record after 0.5 s. The key's flag pair is cycled
 * by UseItem and spent by KeyOpen to send the door its flag.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt13 : MonoBehaviour {
	
	public BtnManager BM;
    public UiManager UM;
    public ItemManager IM;
    public GameObject DoorObj;
    
    /// <summary>
    /// UseItem cycles this pair through idle, Up only, both true, and back to idle; KeyOpen accepts
    /// either non-idle state.
    /// </summary>
    private bool KeyUseFlg = false;
    private bool KeyUpFlg = false;

    public GameObject KeyHoleObj;
    public tk2dSprite[] HandSprite;
    
    public GameObject[] StatueBodyObj;
    
    
    /// <summary>
    /// Hand numbers from 1 to 5 in the order the statues were tapped; StatueCnt counts the filled
    /// entries.
    /// </summary>
    private int[] StatueNum = new int[5];
    private int StatueCnt = 0;
    
    public GameObject Item1Obj;
    public Animation KeyLightAnime;

    void Start () {
        
    }

    void UseItem(string SpriteName){
        if(SpriteName == "item_key"){
            if(!KeyUseFlg && !KeyUpFlg){
                KeyUpFlg = true;
            }else if(!KeyUseFlg && KeyUpFlg){
                KeyUseFlg = true;
            }else if( KeyUseFlg &&  KeyUpFlg){
                KeyUseFlg = false;
                KeyUpFlg = false;
            }
        }
    }
    
    void GimmicAction(string GimmicName){
        if(GimmicName == "Door"){
            DoorObj.SendMessage("DoorMove");
        }
        if(GimmicName == "KeyHole"){
            KeyOpen();
        }
        
        // Body 1 gives hand 5, body 2 hand 1, body 3 hand 4, body 4 hand 3 and body 5 hand 2. The
        // accepted sequence 4, 3, 2, 5, 1 therefore means tapping bodies 3, 4, 5, 1, 2 in that
        // order.
        if(GimmicName == "StatueBody1"){
            StartCoroutine(HandUpAction(5, 1));
        }
        if(GimmicName == "StatueBody2"){
            StartCoroutine(HandUpAction(1, 2));
        }
        if(GimmicName == "StatueBody3"){
            StartCoroutine(HandUpAction(4, 3));
        }
        if(GimmicName == "StatueBody4"){
            StartCoroutine(HandUpAction(3, 4));
        }
        if(GimmicName == "StatueBody5"){
            StartCoroutine(HandUpAction(2, 5));
        }
        // Taking Item1 stops the key light animation and hides its object.
        if(GimmicName == "Item1"){
            KeyLightAnime.Stop();
            KeyLightAnime.gameObject.SetActive(false);
        }
    }
    
    IEnumerator HandUpAction(int Num, int BodyNum){
        StatueCnt ++;
        StatueNum[StatueCnt -1] = Num;
        HandSprite[Num - 1].SetSprite("statue_right_02");
        // Disabling the tapped body keeps it from being recorded twice, so taps arriving through
        // the body colliders fill at most five entries per round.
        StatueBodyObj[BodyNum - 1].collider.enabled = false;
        
        if(StatueCnt == 5){  //正解
            if(StatueNum[0] == 4 && StatueNum[1] == 3 && StatueNum[2] == 2 && StatueNum[3] == 5 && StatueNum[4] == 1){
                for (int i=0; i< HandSprite.Length; i++ ) {
                    HandSprite[i].SetSprite("statue_right_01");
                }
                // Body colliders stay disabled on success, so the puzzle remains finished. After 1
                // s, hands 2 to 5 take the third sprite and hand 1 the second.
                yield return new WaitForSeconds(1f);
                for (int i=1; i< HandSprite.Length; i++ ) {
                    HandSprite[i].SetSprite("statue_right_03");
                }
                HandSprite[0].SetSprite("statue_right_02");
                Item1Obj.SetActive(true);
                KeyLightAnime.Play();
            }else{
                yield return new WaitForSeconds(.5f);
                // Restores every hand and body by the same index, so StatueBodyObj needs at least
                // as many entries as HandSprite, and both need at least 5.
                for (int i=0; i< HandSprite.Length; i++ ) {
                    HandSprite[i].SetSprite("statue_right_01");
                    StatueBodyObj[i].collider.enabled = true;
                    
                    StatueNum[i] = 0;
                }
                StatueCnt = 0;
            }
        }
    }
    
    /// <summary>
    /// Spends the key once: its flags are cleared, IM hides it, and the keyhole collider is
    /// disabled so the door flag is sent only one time.
    /// </summary>
    void KeyOpen(){
        if(KeyUseFlg || KeyUpFlg){
            AudioController.Play("ドアに鍵を使ったとき");
            DoorObj.SendMessage("Flg",true);
            KeyUseFlg = false;
            KeyUpFlg = false;
            IM.UseItemViewDisable("item_key");
            KeyHoleObj.collider.enabled = false;
        }
    }
    

        
    public void BackBtnAction(){
    }
    
    public void ItemUseFlgOff(string SpriteName){
        if(SpriteName == "item_key"){
            KeyUseFlg = false;
            KeyUpFlg = false;
        }
    }

    /// <summary>
    /// Fades alpha toward 0 over about 2 * sec seconds, then runs cb if given; with sec &lt;= 0, cb
    /// runs immediately.
    /// </summary>
    public IEnumerator GoAlpha0( tk2dSprite sprite, float sec, System.Action cb ){
        float aTime = 0f;
        while ( aTime < sec ) {
            aTime += Time.deltaTime / 2;
            sprite.color = new Color (sprite.color.r,sprite.color.g,sprite.color.b,1 - aTime / sec );
            yield return 0;
        }
        if ( cb != null ) {
            cb();
        }
        yield return 0;
    }
    /// <summary>
    /// Fades alpha up as aTime / sec on the same half-speed timing, then runs cb if it is non-null.
    /// </summary>
    public IEnumerator GoAlpha255( tk2dSprite sprite, float sec, System.Action cb ){
        float aTime = 0f;
        while ( aTime < sec ) {
            aTime += Time.deltaTime / 2;
            sprite.color = new Color (sprite.color.r,sprite.color.g,sprite.color.b,aTime / sec );
            yield return 0;
        }
        if ( cb != null ) {
            cb();
        }
        yield return 0;
    }
}
