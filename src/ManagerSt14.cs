/*
 * Runs a six-button symbol puzzle that opens the door. Each button toggles one symbol between two
 * sprites along with its flag. When the six flags match true, false, true, true, false, true,
 * SymbolOkAction locks the buttons and plays a timed run of close-ups and eye animations through
 * BM, then sends the door its flag.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt14 : MonoBehaviour {
	
	public BtnManager BM;
    public UiManager UM;
    public ItemManager IM;
    public GameObject DoorObj;

    public UISprite UpscreenCloseBtnSprite;

    public tk2dSprite StatueManSprite;
    
    /// <summary>
    /// All flags start false; true pairs with the symbol_male sprite and false with symbol_female.
    /// </summary>
    private bool[] SymbolFlg = new bool[6];
    private int ManRotationCnt;
    
    public GameObject StatueManSideObj;
    public GameObject StatueManFaceObj;
    
    public GameObject[] BtnObj;
    
    public tk2dSprite[] SymbolSprite;
    
    public Animation ManEyesAnime;
    public Animation WomanEyesAnime;

    void Start () {
        
    }

    void UseItem(string SpriteName){
        
    }
    
    void GimmicAction(string GimmicName){
        if(GimmicName == "Door"){
            DoorObj.SendMessage("DoorMove");
        }
        
        if(GimmicName == "Btn1"){
            SymbolChange(0);
        }
        if(GimmicName == "Btn2"){
            SymbolChange(1);
        }
        if(GimmicName == "Btn3"){
            SymbolChange(2);
        }
        if(GimmicName == "Btn4"){
            SymbolChange(3);
        }
        if(GimmicName == "Btn5"){
            SymbolChange(4);
        }
        if(GimmicName == "Btn6"){
            SymbolChange(5);
        }
    }
    
    /// <summary>
    /// The pattern check runs after every toggle. Starting from all false, pressing Btn1, Btn3,
    /// Btn4 and Btn6 once each matches it on the fourth press, while an odd number of presses on
    /// Btn2 or Btn5 breaks it.
    /// </summary>
    void SymbolChange(int Num){
        AudioController.Play("uiボタンとテンキー");
        if(!SymbolFlg[Num] ){
            SymbolSprite[Num].SetSprite("symbol_male");
            SymbolFlg[Num] = true;
        }else if(SymbolFlg[Num]){
            SymbolSprite[Num].SetSprite("symbol_female");
            SymbolFlg[Num] = false;
        }
        
        if(SymbolFlg[0] && !SymbolFlg[1] && SymbolFlg[2] && SymbolFlg[3] && !SymbolFlg[4] && SymbolFlg[5]){
            // SymbolOkAction disables the buttons before its first yield, so no later press can
            // start it a second time.
            StartCoroutine(SymbolOkAction());
        }
    }
    
    /// <summary>
    /// The waits add up to 1 + 0.5 + 1.5 + 0.5 + 1.5 = 5 seconds before the door flag is sent. The
    /// buttons are never re-enabled, so the solved state holds.
    /// </summary>
    IEnumerator SymbolOkAction(){
        for(int i =0; i< BtnObj.Length; i++ ){
            BtnObj[i].collider.enabled = false;
        }
        
        //FaceUpManボタン効かなくする
        MyException.Disable(UpscreenCloseBtnSprite);
        yield return new WaitForSeconds(1);
        
        //トルソー[普段見れないほうの顔表示]
        StatueManSprite.SetSprite("statue_man_s_02");
        StatueManFaceObj.SetActive(true);
        StatueManSideObj.SetActive(true);
        
        //右側さげる
        BM.BackBtnOnMouseDown("StatueBaseRight");
        
        //男の人の顔アップ
        BM.UpScreen("FaceUpMan");
        
        // Disable is called again after each UpScreen call, for both the man's and the woman's
        // close-up, and Enable comes only after the last wait.
        MyException.Disable(UpscreenCloseBtnSprite);
        yield return new WaitForSeconds(.5f);
        
        //男の人の拡大写真一瞬瞬きする
        ManEyesAnime.Play();

        //1秒と0.5秒アニメと瞬きにかかる秒数
        yield return new WaitForSeconds(1.0f + .5f);
        
        //男の人の顔の拡大を戻す
        BM.BackBtnOnMouseDown("FaceUpMan");
        
        //女の人の顔アップ
        BM.UpScreen("FaceUpWoman");
        
        MyException.Disable(UpscreenCloseBtnSprite);
        yield return new WaitForSeconds(.5f);
        
        //女の人の拡大写真一瞬瞬きする
        WomanEyesAnime.Play();
        
        //1秒と0.5秒アニメと瞬きにかかる秒数
        yield return new WaitForSeconds(1.0f + .5f);
        
        //FaceUpManボタン効くようにする
        MyException.Enable(UpscreenCloseBtnSprite);
        
        //女の人の顔の拡大を戻す
        BM.BackBtnOnMouseDown("FaceUpWoman");
        
        //ドア開く
        DoorObj.SendMessage("Flg",true);
    }
        
    public void BackBtnAction(){
    }
    
    public void ItemUseFlgOff(string SpriteName){
    }

    /// <summary>
    /// Fades alpha toward 0 over about 2 * sec seconds, because aTime grows by half of deltaTime
    /// per frame; cb runs afterwards if non-null.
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
    /// Fades alpha up as aTime / sec with the same timing; with sec &lt;= 0 the loop is skipped and
    /// only cb runs.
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
