/*
 * Runs a balance-scale puzzle and a key door for one room. Item taps arrive as sprite names in
 * UseItem, which steps a flag pair for that item. A plate tap reaches VaseLeftSet or VaseRightSet
 * through GimmicAction. If that side holds fewer than three vases, each selected vase moves there:
 * its fixed weight is added to the side's total, it is shown in the next free sprite slot, and
 * VaseCheck starts. VaseCheck tilts or levels the bars from the two totals. Once five vases are
 * placed it either lowers the floor bases to expose Item6 or calls Reset to clear the scale.
 */
using UnityEngine;
using System.Collections;

public class ManagerSt12 : MonoBehaviour {
    
    public BtnManager BM;
    public UiManager UM;
    public ItemManager IM;
    public GameObject DoorObj;

    /// <summary>
    /// Each item has a Use/Up pair that UseItem cycles through idle (both false), Up only, both
    /// true, and back to idle. Any state other than idle counts as selected when a plate or the
    /// keyhole is tapped.
    /// </summary>
    private bool Vase1UseFlg = false;
    private bool Vase1UpFlg = false;

    private bool Vase2UseFlg = false;
    private bool Vase2UpFlg = false;

    private bool Vase3UseFlg = false;
    private bool Vase3UpFlg = false;

    private bool Vase4UseFlg = false;
    private bool Vase4UpFlg = false;

    private bool Vase5UseFlg = false;
    private bool Vase5UpFlg = false;

    private bool KeyUseFlg = false;
    private bool KeyUpFlg = false;

    public tk2dSprite[] PlateObj;
    public tk2dSprite[] VaseLeftSprite;
    public tk2dSprite[] VaseRightSprite;
    /// <summary>
    /// Count of vases placed on each side. It is also the next free index into
    /// VaseLeftSprite/VaseRightSprite, because it is incremented before use, so the first vase
    /// lands in slot 0.
    /// </summary>
    private int VaseLeftSetCnt = 0;
    private int VaseRightSetCnt = 0;
    /// <summary>
    /// Summed weights per side, both starting at 0. Vase 1 weighs 2, vase 2 weighs 1, vase 3 weighs
    /// 3, vase 4 weighs 4 and vase 5 weighs 2, so all five weigh 12.
    /// </summary>
    private int VaseLeftG;
    private int VaseRightG;

    /// <summary>
    /// Indexed in step with PlateObj, and VaseCheck and Reset loop over PlateObj.Length, so each
    /// array needs at least that many entries. Index 0 is the side that drops when the left total
    /// is heavier.
    /// </summary>
    public GameObject[] BalanceBarObj;
    public GameObject[] BalancePlateObj;

    public GameObject FloorBaseObj;
    public GameObject SmallBaseObj;
    public GameObject Item6Obj;
    public GameObject KeyHoleObj;

    void Start () {
    }

    /// <summary>
    /// Advances the named item's flag pair one step per call; for example, three key taps go to Up,
    /// then Use, then back to idle. Names matching no item change nothing. The state with Use true
    /// and Up false is never produced here, so every reachable state hits one branch.
    /// </summary>
    void UseItem(string SpriteName){
        if(SpriteName == "item_vase_01"){
            if(!Vase1UseFlg && !Vase1UpFlg){
                Vase1UpFlg = true;
            }else if(!Vase1UseFlg && Vase1UpFlg){
                Vase1UseFlg = true;
            }else if( Vase1UseFlg &&  Vase1UpFlg){
                Vase1UseFlg = false;
                Vase1UpFlg = false;
            }
        }
        if(SpriteName == "item_vase_02"){
            if(!Vase2UseFlg && !Vase2UpFlg){
                Vase2UpFlg = true;
            }else if(!Vase2UseFlg && Vase2UpFlg){
                Vase2UseFlg = true;
            }else if( Vase2UseFlg &&  Vase2UpFlg){
                Vase2UseFlg = false;
                Vase2UpFlg = false;
            }
        }
        if(SpriteName == "item_vase_03"){
            if(!Vase3UseFlg && !Vase3UpFlg){
                Vase3UpFlg = true;
            }else if(!Vase3UseFlg && Vase3UpFlg){
                Vase3UseFlg = true;
            }else if( Vase3UseFlg &&  Vase3UpFlg){
                Vase3UseFlg = false;
                Vase3UpFlg = false;
            }
        }
        if(SpriteName == "item_vase_04"){
            if(!Vase4UseFlg && !Vase4UpFlg){
                Vase4UpFlg = true;
            }else if(!Vase4UseFlg && Vase4UpFlg){
                Vase4UseFlg = true;
            }else if( Vase4UseFlg &&  Vase4UpFlg){
                Vase4UseFlg = false;
                Vase4UpFlg = false;
            }
        }
        if(SpriteName == "item_vase_05"){
            if(!Vase5UseFlg && !Vase5UpFlg){
                Vase5UpFlg = true;
            }else if(!Vase5UseFlg && Vase5UpFlg){
                Vase5UseFlg = true;
            }else if( Vase5UseFlg &&  Vase5UpFlg){
                Vase5UseFlg = false;
                Vase5UpFlg = false;
            }
        }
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
    
    /// <summary>
    /// Dispatches a tapped object's name to its handler; names not listed here are ignored.
    /// </summary>
    void GimmicAction(string GimmicName){
        if(GimmicName == "Door"){
            DoorObj.SendMessage("DoorMove");
        }
        if(GimmicName == "PlateLeft"){
            VaseLeftSet();
        }
        
        if(GimmicName == "PlateRight"){
            VaseRightSet();
        }
        
        if(GimmicName == "KeyHole"){
            KeyOpen();
        }
    }
    
    /// <summary>
    /// Acts only while the key is selected in either state. Clearing the flags, hiding the key
    /// through IM and disabling the keyhole collider leave the keyhole inert afterwards, so the
    /// door receives its flag once.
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
    
    void VaseLeftSet(){
        // The three-vase cap is checked once on entry. Every vase selected at that moment is then
        // placed on this side in the order 1 to 5.
        if(VaseLeftSetCnt < 3){
            if(Vase1UseFlg || Vase1UpFlg){
                Vase1UseFlg = false;
                Vase1UpFlg = false;
                IM.UseItemViewDisable("item_vase_01");
                VaseLeftSetCnt ++;
                // VaseLeftSetCnt was just incremented, so Cnt - 1 is this vase's slot; for
                // example, the second vase placed uses slot 1.
                VaseLeftSprite[VaseLeftSetCnt - 1 ].SetSprite("item_vase_01");
                VaseLeftSprite[VaseLeftSetCnt - 1 ].renderer.enabled = true;
                VaseLeftG = VaseLeftG + 2;
            }
            if(Vase2UseFlg || Vase2UpFlg){
                Vase2UseFlg = false;
                Vase2UpFlg = false;
                IM.UseItemViewDisable("item_vase_02");
                VaseLeftSetCnt ++;
                VaseLeftSprite[VaseLeftSetCnt - 1 ].SetSprite("item_vase_02");
                VaseLeftSprite[VaseLeftSetCnt - 1 ].renderer.enabled = true;
                VaseLeftG = VaseLeftG + 1;
            }
            if(Vase3UseFlg || Vase3UpFlg){
                Vase3UseFlg = false;
                Vase3UpFlg = false;
                IM.UseItemViewDisable("item_vase_03");
                VaseLeftSetCnt ++;
                VaseLeftSprite[VaseLeftSetCnt - 1 ].SetSprite("item_vase_03");
                VaseLeftSprite[VaseLeftSetCnt - 1 ].renderer.enabled = true;
                VaseLeftG = VaseLeftG + 3;
            }
            if(Vase4UseFlg || Vase4UpFlg){
                Vase4UseFlg = false;
                Vase4UpFlg = false;
                IM.UseItemViewDisable("item_vase_04");
                VaseLeftSetCnt ++;
                VaseLeftSprite[VaseLeftSetCnt - 1 ].SetSprite("item_vase_04");
                VaseLeftSprite[VaseLeftSetCnt - 1 ].renderer.enabled = true;
                VaseLeftG = VaseLeftG + 4;
            }
            if(Vase5UseFlg || Vase5UpFlg){
                Vase5UseFlg = false;
                Vase5UpFlg = false;
                IM.UseItemViewDisable("item_vase_05");
                VaseLeftSetCnt ++;
                VaseLeftSprite[VaseLeftSetCnt - 1 ].SetSprite("item_vase_05");
                VaseLeftSprite[VaseLeftSetCnt - 1 ].renderer.enabled = true;
                VaseLeftG = VaseLeftG + 2;
            }
            // VaseCheck runs even when nothing was selected, so tapping a plate empty-handed just
            // re-shows the current balance.
            StartCoroutine(VaseCheck());
        }
    }
    
    void VaseRightSet(){
        // Mirror of VaseLeftSet for the right side, with the same weights, sprite names and
        // three-vase cap.
        if(VaseRightSetCnt < 3){
            if(Vase1UseFlg || Vase1UpFlg){
                Vase1UseFlg = false;
                Vase1UpFlg = false;
                IM.UseItemViewDisable("item_vase_01");
                VaseRightSetCnt ++;
                VaseRightSprite[VaseRightSetCnt - 1 ].SetSprite("item_vase_01");
                VaseRightSprite[VaseRightSetCnt - 1 ].renderer.enabled = true;
                VaseRightG = VaseRightG + 2;
            }
            if(Vase2UseFlg || Vase2UpFlg){
                Vase2UseFlg = false;
                Vase2UpFlg = false;
                IM.UseItemViewDisable("item_vase_02");
                VaseRightSetCnt ++;
                VaseRightSprite[VaseRightSetCnt - 1 ].SetSprite("item_vase_02");
                VaseRightSprite[VaseRightSetCnt - 1 ].renderer.enabled = true;
                VaseRightG = VaseRightG + 1;
            }
            if(Vase3UseFlg || Vase3UpFlg){
                Vase3UseFlg = false;
                Vase3UpFlg = false;
                IM.UseItemViewDisable("item_vase_03");
                VaseRightSetCnt ++;
                VaseRightSprite[VaseRightSetCnt - 1 ].SetSprite("item_vase_03");
                VaseRightSprite[VaseRightSetCnt - 1 ].renderer.enabled = true;
                VaseRightG = VaseRightG + 3;
            }
            if(Vase4UseFlg || Vase4UpFlg){
                Vase4UseFlg = false;
                Vase4UpFlg = false;
                IM.UseItemViewDisable("item_vase_04");
                VaseRightSetCnt ++;
                VaseRightSprite[VaseRightSetCnt - 1 ].SetSprite("item_vase_04");
                VaseRightSprite[VaseRightSetCnt - 1 ].renderer.enabled = true;
                VaseRightG = VaseRightG + 4;
            }
            if(Vase5UseFlg || Vase5UpFlg){
                Vase5UseFlg = false;
                Vase5UpFlg = false;
                IM.UseItemViewDisable("item_vase_05");
                VaseRightSetCnt ++;
                VaseRightSprite[VaseRightSetCnt - 1 ].SetSprite("item_vase_05");
                VaseRightSprite[VaseRightSetCnt - 1 ].renderer.enabled = true;
                VaseRightG = VaseRightG + 2;
            }
            StartCoroutine(VaseCheck());
        }
    }
    
    
    /// <summary>
    /// Re-evaluates the scale after each plate tap. In the solved case, vases 4 and 5 on one side
    /// give 4 + 2 = 6 and vases 1, 2 and 3 on the other give 2 + 1 + 3 = 6, with 5 placed, so the
    /// first branch runs. With vase 4 alone on the left (4) and vase 1 alone on the right (2), the
    /// left-heavier branch runs instead.
    /// </summary>
    IEnumerator VaseCheck(){
        if(VaseLeftG == 6 && VaseRightG == 6 && VaseLeftG == VaseRightG &&  VaseLeftSetCnt +VaseRightSetCnt == 5){
            // Plate colliders are turned off here and this branch never turns them back on, so the
            // scale stays locked once solved.
            for (int i =0; i< PlateObj.Length; i++ ){
                PlateObj[i].collider.enabled = false;
                PlateObj[i].transform.localPosition = new Vector3(PlateObj[i].transform.localPosition.x, 15f, PlateObj[i].transform.localPosition.z);
                BalanceBarObj[i].transform.eulerAngles = new Vector3(0f,0f,0f);
            }
            yield return new WaitForSeconds(0.5f);
            
            // The tweens are chained: the small base moves only after the floor base's 1 s move
            // completes. Item6's collider turns on only after the small base's 2 s move, about 3.5
            // s after the check counting the 0.5 s wait.
            Go.to ( FloorBaseObj.transform, 1f, new GoTweenConfig().localPosition(new Vector3( FloorBaseObj.transform.localPosition.x,-360,  FloorBaseObj.transform.localPosition.z)).onComplete(c=>{
                Go.to ( SmallBaseObj.transform, 2f, new GoTweenConfig().localPosition(new Vector3( SmallBaseObj.transform.localPosition.x,-170f,  SmallBaseObj.transform.localPosition.z)).onComplete(c1=>{
                    Item6Obj.collider.enabled = true;
                }));
            }));
        }else if(VaseLeftG == VaseRightG){
            // Equal totals that are not the solved case: the scale is levelled and the plates are
            // locked for 0.5 s, then unlocked.
            AudioController.Play("天秤が傾く音");
            for (int i =0; i< PlateObj.Length; i++ ){
                PlateObj[i].collider.enabled = false;
                PlateObj[i].transform.localPosition = new Vector3(PlateObj[i].transform.localPosition.x, 15f, PlateObj[i].transform.localPosition.z);
                BalanceBarObj[i].transform.eulerAngles = new Vector3(0f,0f,0f);
            }
            yield return new WaitForSeconds(0.5f);
            for (int i =0; i< PlateObj.Length; i++ ){
                PlateObj[i].collider.enabled = true;
            }
            // With all five vases placed and the puzzle unsolved, Reset clears the scale for
            // another attempt; the two tilted branches below end the same way.
            if(VaseLeftSetCnt +VaseRightSetCnt == 5){
                Reset();
            }
        }else if(VaseLeftG > VaseRightG){
            AudioController.Play("天秤が傾く音");
            // Plates cannot be tapped during the 0.5 s while the tilt is shown.
            for (int i =0; i< PlateObj.Length; i++ ){
                PlateObj[i].collider.enabled = false;
            }
            // Level height is 15, so plate 0 drops 30 to -15 and plate 1 rises 30 to 45, with both
            // bars at +15 degrees. The right-heavier branch mirrors this with -15 degrees.
            PlateObj[0].transform.localPosition = new Vector3(PlateObj[0].transform.localPosition.x, -15f, PlateObj[0].transform.localPosition.z);
            BalanceBarObj[0].transform.eulerAngles = new Vector3(0f,0f,15f);
            
            PlateObj[1].transform.localPosition = new Vector3(PlateObj[1].transform.localPosition.x, 45f, PlateObj[1].transform.localPosition.z);
            BalanceBarObj[1].transform.eulerAngles = new Vector3(0f,0f,15f);
            
            yield return new WaitForSeconds(0.5f);
            for (int i =0; i< PlateObj.Length; i++ ){
                PlateObj[i].collider.enabled = true;
            }
            if(VaseLeftSetCnt +VaseRightSetCnt == 5){
                Reset();
            }
        }else if(VaseLeftG < VaseRightG){
            AudioController.Play("天秤が傾く音");
            for (int i =0; i< PlateObj.Length; i++ ){
                PlateObj[i].collider.enabled = false;
            }
            PlateObj[0].transform.localPosition = new Vector3(PlateObj[0].transform.localPosition.x, 45f, PlateObj[0].transform.localPosition.z);
            BalanceBarObj[0].transform.eulerAngles = new Vector3(0f,0f,-15f);

            PlateObj[1].transform.localPosition = new Vector3(PlateObj[1].transform.localPosition.x, -15f, PlateObj[1].transform.localPosition.z);
            BalanceBarObj[1].transform.eulerAngles = new Vector3(0f,0f,-15f);

            yield return new WaitForSeconds(0.5f);
            for (int i =0; i< PlateObj.Length; i++ ){
                PlateObj[i].collider.enabled = true;
            }
            if(VaseLeftSetCnt +VaseRightSetCnt == 5){
                Reset();
            }
        }
        
    }
    
    /// <summary>
    /// Restores the empty, level scale. The sprite loop indexes VaseLeftSprite by
    /// VaseRightSprite.Length, so both arrays need the same length. IM.ItemSet is then called once
    /// each with 1 through 5.
    /// </summary>
    void Reset(){
        VaseLeftSetCnt = 0;
        VaseRightSetCnt = 0;
        VaseLeftG = 0;
        VaseRightG = 0;
        for(int j=0; j<VaseRightSprite.Length; j++ ){
            VaseRightSprite[j].renderer.enabled = false;
            VaseLeftSprite[j].renderer.enabled = false;
        
        }
        for (int i =0; i< PlateObj.Length; i++ ){
            PlateObj[i].transform.localPosition = new Vector3(PlateObj[i].transform.localPosition.x, 15f, PlateObj[i].transform.localPosition.z);
            BalanceBarObj[i].transform.eulerAngles = new Vector3(0f,0f,0f);
        }
        for ( int i = 0; i < 5; i++){
            IM.ItemSet(i+1);
        }
    }
    
        
    public void BackBtnAction(){
    }
    
    /// <summary>
    /// Returns the named item's flag pair to idle, where UseItem's cycle starts; unknown names are
    /// ignored.
    /// </summary>
    public void ItemUseFlgOff(string SpriteName){
        if(SpriteName == "item_vase_01" ){
            Vase1UseFlg = false;
            Vase1UpFlg = false;
        }
        if(SpriteName == "item_vase_02" ){
            Vase2UseFlg = false;
            Vase2UpFlg = false;
        }
        if(SpriteName == "item_vase_03" ){
            Vase3UseFlg = false;
            Vase3UpFlg = false;
        }
        if(SpriteName == "item_vase_04" ){
            Vase4UseFlg = false;
            Vase4UpFlg = false;
        }
        if(SpriteName == "item_vase_05" ){
            Vase5UseFlg = false;
            Vase5UpFlg = false;
        }
        if(SpriteName == "item_key"){
            KeyUseFlg = false;
            KeyUpFlg = false;
        }
    }
    
    /// <summary>
    /// Lowers alpha each frame while keeping RGB, then calls cb if it is non-null and yields one
    /// more frame. With sec &lt;= 0 the loop never runs and cb fires at once. The alpha left on the
    /// sprite comes from the last step, which can be slightly below 0.
    /// </summary>
    public IEnumerator GoAlpha0( tk2dSprite sprite, float sec, System.Action cb ){
        var aTime = 0f;
        while ( aTime < sec ) {
            // Dividing deltaTime by 2 makes the fade take about 2*sec seconds. Alpha is 1 -
            // aTime / sec, so it starts at 1 whatever sec is. For example, sec=1 fades from 1 to 0
            // over about 2 s.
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
    /// Raises alpha as aTime / sec from near 0. Because aTime gains half of deltaTime per frame,
    /// sec = 0.5 takes about 1 s. The final alpha comes from the last step and can be slightly
    /// above 1, and cb runs afterwards if non-null.
    /// </summary>
    public IEnumerator GoAlpha255( tk2dSprite sprite, float sec, System.Action cb ){
        var aTime = 0f;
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
