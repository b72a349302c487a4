/*
 * Drives the touch controls of one stage scene. Awake caches scene objects by name along with
 * their load positions, and Update raycasts each new first touch and dispatches on the name of the
 * hit object. The handlers switch between three backgrounds, zoom gimmick and item objects to the
 * centre, run the menu, help pages and app pop-ups, and toggle ad banners through AdManager. The
 * current view is shared through StageStat.Stage and mirrored in StagetState, while
 * UpScreenNameString and ItemUpScreenNameString record which gimmick and item are zoomed, with ""
 * meaning none. Each zoom method pairs with a back method that returns the object to the position
 * cached in Awake, and five item slots keep their selection state in ItemPush and ItemUp.
 */
using UnityEngine;
using System.Collections;
using System;

public class BtnManager : MonoBehaviour
{
    /// <summary>
    /// ItemManager here is a GameObject field with the same name as the ItemManager component type;
    /// Update sends ItemGet messages to it, while IM holds the component found on the same object.
    /// </summary>
    private GameObject Manager, ItemManager;
    public string email = "None";

    private GameObject Door;
    /// <summary>
    /// Index 0 is the left arrow (BtnLeft) and index 1 the right arrow (BtnRight), as found in
    /// Awake; the movement, zoom and menu code toggles them by these indices.
    /// </summary>
    private UISprite[] Btn = new UISprite[2];
    /// <summary>
    /// The two wall objects that StartStageSet deactivates on stages outside its listed numbers.
    /// </summary>
    private GameObject[] WallObj = new GameObject[2];
    private UICamera UiCamera;

    public string subject;
    private string StorURL;

    public GameObject ReviewPopUpObj;
    private int ReviewDispNum = 0;
    /// <summary>
    /// Cached copy of the StageStat.Stage state, re-read after every move; its values are also used
    /// as indices into StageSet.
    /// </summary>
    public int StagetState;
    /// <summary>
    /// State before the latest move, passed to StageMove so the old background can be swapped out
    /// of the centre.
    /// </summary>
    public int PrevStageState;

    /// <summary>
    /// Backgrounds indexed by stage state; Awake fills entries 0 to 2 with Bg1, Bg2 and Bg3.
    /// </summary>
    GameObject[] StageSet = new GameObject[StageStat.Stage.MaxNum];

    //****************************************************************//
    // アイテム選択モード
    //  0:ダミー
    //  1:TroubleMaker
    //  2:Function
    //  3:RescueUnit
    //****************************************************************//
    private int ItemSelectMode;
    /// <summary>
    /// Local position of Bg1 at load, used as the centre slot that the current background is moved
    /// into.
    /// </summary>
    Vector3 TempCenterPos;

    //********************************//
    // アップスクリーン動作中
    //********************************//
    public string UpScreenNameString;
    /// <summary>
    /// Name of the zoomed item gimmick, or "" when none; the zoom and back methods compare child
    /// names against it.
    /// </summary>
    public string ItemUpScreenNameString;
    private tk2dSprite BgNameSprite;
    /// <summary>
    /// While true, RightMove and LeftMove only play their sound and do not move.
    /// </summary>
    private bool ScaleUp = false;
    private bool NumberInput = false;
    private bool GoBtnPush = false;
    private bool slide_on_flag = false;
    private ItemManager IM;
    private GameObject UpscreenCloseBtn, ItemUpscreenCloseBtn;
    public string BackBtnStr;
    public string ItemBackBtnStr;

    //********************************//
    // ステージギミック関連
    //********************************//
    private GameObject stage_gimmic;
    /// <summary>
    /// Children of the Gimmic object, matched by name against tapped objects in Update; gimmic_pos
    /// holds their world positions at load so that a zoomed gimmick can be put back.
    /// </summary>
    private GameObject[] stage_gimmic_obj;
    /// <summary>
    /// Local positions of each StageSet entry at load; entry 0 supplies the x and y that zoomed
    /// objects are moved to.
    /// </summary>
    private Vector3[] StagePos;
    private Vector3[] gimmic_pos;
    private int child_num;

    //********************************//
    // アイテムギミック関連
    //********************************//
    private GameObject stage_item_gimmic;
    /// <summary>
    /// Children of GimmicItem with their load positions, used like the stage gimmicks but for item
    /// zooms.
    /// </summary>
    private GameObject[] stage_item_gimmic_obj;
    private Vector3[] gimmic_item_pos;
    private int item_child_num;

    //*******************//
    //  アイテム選択系   //
    //*******************//
    private tk2dSprite[] ItemUseFocus = new tk2dSprite[5];
    /// <summary>
    /// Per-slot flags for the five item slots: ItemPush marks a selected slot and ItemUp marks a
    /// selected slot whose item is zoomed. A slot number n in method arguments maps to index n-1.
    /// </summary>
    private bool[] ItemPush = new bool[5];
    private bool[] ItemUp = new bool[5];
    /// <summary>
    /// Sprites showing the item in each slot. Their current sprite name is the item name passed to
    /// Manager and to ItemUpScreen, and the collider and flag resets only count slots whose
    /// renderer is enabled.
    /// </summary>
    private tk2dSprite[] UseItemSprite = new tk2dSprite[5];

    // ステージ名
    int StageNum;

    // 広告
    private AdManager AM;

    // Menu
    private GameObject Menu;
    /// <summary>
    /// Menu close button, shown and hidden together with Menu.
    /// </summary>
    private GameObject BtnClose;

    // Help
    private GameObject HelpObj;
    private tk2dSprite TutorialSprite;
    /// <summary>
    /// Current tutorial page, kept between 1 and 3 by TutorialChange.
    /// </summary>
    private int TutorialCnt = 1;

    // ステージ番号
    private tk2dSprite StageNumSprite;
    // ステージ名
    private tk2dSprite StageNameSprite;

    // Kontract登場ギミック演出用オブジェクト
    private GameObject GimmicUpObj;

    // おすすめアプリ
    private GameObject[] AppPopUpObj = new GameObject[4];

    /// <summary>
    /// Every lookup here uses GameObject.Find, which only returns active objects, so these objects
    /// must be active when the scene loads. The app pop-ups are hidden right after lookup, and the
    /// help, menu and close buttons later by ActiveFalse. StageNum is the scene name with its first
    /// two characters removed, and int.Parse throws if the remainder is not an integer.
    /// </summary>
    void Awake()
    {
        AM = GameObject.Find("Ad").GetComponent<AdManager>();

        // ステージ名由来の番号。
        StageNum = int.Parse(Application.loadedLevelName.Substring(2));

        //*******************************************//
        // ゲームマネージャーコンポーネント取得
        //*******************************************//
        Manager = GameObject.Find("Manager");
        ItemManager = GameObject.Find("ItemManager");
        IM = GameObject.Find("ItemManager").GetComponent<ItemManager>();

        Door = GameObject.Find("Door");
        StageSet[0] = GameObject.Find("Bg1");
        StageSet[1] = GameObject.Find("Bg2");
        StageSet[2] = GameObject.Find("Bg3");
        UiCamera = GameObject.Find("Camera").GetComponent<UICamera>();

        stage_gimmic = GameObject.Find("Gimmic");
        stage_item_gimmic = GameObject.Find("GimmicItem");
        UpscreenCloseBtn = GameObject.Find("UpScreenCloseBtn");
        ItemUpscreenCloseBtn = GameObject.Find("ItemUpScreenCloseBtn");
        // The counts are read once here, so the arrays keep the children present at load.
        child_num = stage_gimmic.transform.childCount;
        item_child_num = stage_item_gimmic.transform.childCount;
        stage_gimmic_obj = new GameObject[child_num];
        stage_item_gimmic_obj = new GameObject[item_child_num];

        gimmic_pos = new Vector3[child_num];
        // World positions are stored so that BackBtnOnMouseDown can return a zoomed gimmick to
        // exactly where it started.
        for (int LP = 0; LP < child_num; LP++)
        {
            stage_gimmic_obj[LP] = stage_gimmic.transform.GetChild(LP).gameObject;
            gimmic_pos[LP] = stage_gimmic_obj[LP].transform.position;
        }
        gimmic_item_pos = new Vector3[item_child_num];
        for (int LP = 0; LP < item_child_num; LP++)
        {
            stage_item_gimmic_obj[LP] = stage_item_gimmic.transform.GetChild(LP).gameObject;
            gimmic_item_pos[LP] = stage_item_gimmic_obj[LP].transform.position;
        }

        StagePos = new Vector3[StageSet.Length];
        for (int LP = 0; LP < StageSet.Length; LP++)
        {
            StagePos[LP] = StageSet[LP].transform.localPosition;
        }
        // Bg1 starts in the centre, which is why the shared state is set to Bg1 just below.
        TempCenterPos = StageSet[0].transform.localPosition;

        // Mode 1 routes slot taps to SingleItemSelect.
        ItemSelectMode = 1;
        StageStat.Stage.SetStageState(StageStat.Stage.Bg1);
        StagetState = StageStat.Stage.GetStageState();

        for (int LP = 0; LP < ItemUseFocus.Length; LP++)
        {
            // Slots are looked up as UseItemBox1 to UseItemBox5 and UseItem1 to UseItem5, so LP 0
            // maps to slot 1.
            ItemUseFocus[LP] = GameObject.Find("UseItemBox" + (LP + 1)).GetComponent<tk2dSprite>();
            UseItemSprite[LP] = GameObject.Find("UseItem" + (LP + 1)).GetComponent<tk2dSprite>();
        }

        Menu = GameObject.Find("Menu");
        BtnClose = GameObject.Find("btn_close");

        // Help and Tutorial are optional; when either is absent, its field stays null.
        if (GameObject.Find("Help"))
        {
            HelpObj = GameObject.Find("Help");
        }
        if (GameObject.Find("Tutorial"))
        {
            TutorialSprite = GameObject.Find("Tutorial").GetComponent<tk2dSprite>();
        }

        // ステージ番号スプライト取得
        StageNumSprite = GameObject.Find("MenuStageNum").GetComponent<tk2dSprite>();
        // The stage number becomes the sprite name, e.g. stage 12 selects the sprite "12".
        StageNumSprite.SetSprite(StageNum.ToString());

        Btn[0] = GameObject.Find("BtnLeft").GetComponent<UISprite>();
        Btn[1] = GameObject.Find("BtnRight").GetComponent<UISprite>();
        WallObj[0] = GameObject.Find("BgCenterLeftWallOff");
        WallObj[1] = GameObject.Find("BgCenterRightWallOff");

        // Refers to the same Gimmic object as stage_gimmic; the item zoom methods hide and show
        // its children by name.
        GimmicUpObj = GameObject.Find("Gimmic");

        // おすすめアプリ
        for (int LP = 0; LP < AppPopUpObj.Length; LP++)
        {
            // A missing pop-up leaves its entry null; a pop-up that is found is hidden at once
            // after lookup.
            if (GameObject.Find("App" + (LP + 1) + "PopUp"))
            {
                AppPopUpObj[LP] = GameObject.Find("App" + (LP + 1) + "PopUp");
                AppPopUpObj[LP].SetActive(false);
            }
        }
    }

    void Start()
    {
        // おすすめアプリ
        StartStageSet();

        // Invoke runs ActiveFalse once 0.002 s of game time have passed, which comes after the
        // Awake lookups of the objects it hides.
        Invoke("ActiveFalse", 0.002f);
    }

    void Update()
    {
        // Only the first touch counts, and only in its Began phase, so a held finger triggers
        // once.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                // The raycast uses 3D physics, so tappable objects need 3D colliders. All the
                // checks below compare the hit object's name, and more than one of them can fire
                // for a single tap.
                if (Physics.Raycast(ray, out hit))
                {

                    // A tap on any gimmick child asks for its zoom; UpScreen ignores the request
                    // while another zoom is open.
                    for (int LP = 0; LP < child_num; LP++)
                    {
                        if (hit.transform.name == stage_gimmic_obj[LP].name)
                        {
                            UpScreen(hit.transform.name);
                        }
                    }

                    int NO;
                    // Names like Item3 pass this test (length at least 5, the prefix Item and an
                    // integer remainder), so NO becomes 3. A name of just "Item", or one like
                    // ItemX, is ignored.
                    if (hit.transform.name.Length >= 5 && hit.transform.name.Substring(0, 4) == "Item" && int.TryParse(hit.transform.name.Substring(4), out NO))
                    {
                        ItemManager.SendMessage("ItemGet", NO);
                    }

                    if (hit.transform.name == "BtnMenu")
                    {
                        MenuOn();
                    }
                    if (hit.transform.name == "btn_close")
                    {
                        MenuOff();
                    }

                    // Help replaces the menu and hides the big banner; TutorialCloseBtn below
                    // reverses all three steps.
                    if (hit.transform.name == "btn_help")
                    {
                        HelpObj.SetActive(true);
                        Menu.SetActive(false);
                        AM.AdHideBigBanner();
                    }
                    if (hit.transform.name == "TutorialCloseBtn")
                    {
                        HelpObj.SetActive(false);
                        Menu.SetActive(true);
                        AM.AdShowBigBanner();
                    }

                    // TutorialChange takes 1 for the next page and 2 for the previous one.
                    if (hit.transform.name == "TutorialRight")
                    {
                        TutorialChange(1);
                    }
                    if (hit.transform.name == "TutorialLeft")
                    {
                        TutorialChange(2);
                    }

                    // App1 to App4 open the matching pop-up, AppNPopUpNo closes it, and
                    // AppNPopUpYes opens that app's page.
                    if (hit.transform.name == "App1")
                    {
                        AppPopUpAction(1);
                    }
                    if (hit.transform.name == "App2")
                    {
                        AppPopUpAction(2);
                    }
                    if (hit.transform.name == "App3")
                    {
                        AppPopUpAction(3);
                    }
                    if (hit.transform.name == "App4")
                    {
                        AppPopUpAction(4);
                    }
                    if (hit.transform.name == "App1PopUpNo")
                    {
                        AppPopUpCloseAction(1);
                    }
                    if (hit.transform.name == "App2PopUpNo")
                    {
                        AppPopUpCloseAction(2);
                    }
                    if (hit.transform.name == "App3PopUpNo")
                    {
                        AppPopUpCloseAction(3);
                    }
                    if (hit.transform.name == "App4PopUpNo")
                    {
                        AppPopUpCloseAction(4);
                    }

                    if (hit.transform.name == "App1PopUpYes")
                    {
                        AppJump(1);
                    }
                    if (hit.transform.name == "App2PopUpYes")
                    {
                        AppJump(2);
                    }
                    if (hit.transform.name == "App3PopUpYes")
                    {
                        AppJump(3);
                    }
                    if (hit.transform.name == "App4PopUpYes")
                    {
                        AppJump(4);
                    }

                    // Every hit name, whatever matched above, is also sent on to Manager.
                    UpScreenSerifu(hit.transform.name);
                }
            }
        }

        // タッチエフェクト
        if (Input.GetMouseButtonDown(0))
        {
            // This block runs outside the touch block and responds to mouse button 0. Setting z to
            // 450 makes ScreenToWorldPoint place the effect 450 units in front of the main camera,
            // and the spawned TouchBase clone is not destroyed here.
            Vector3 pos = Input.mousePosition;
            pos.z = 450.0f;

            AudioController.Play("プレイ画面タッチエフェクト音");

            Instantiate(Resources.Load("TouchBase", typeof(tk2dSpriteAnimator)), Camera.main.ScreenToWorldPoint(pos), Quaternion.identity);
        }
    }

    // おすすめアプリ
    private void AppPopUpAction(int Num)
    {
        AudioController.Play("uiボタンとテンキー");
        // Num is 1-based, so Num 1 shows AppPopUpObj[0].
        AppPopUpObj[Num-1].SetActive(true);
    }

    // おすすめアプリ
    private void AppPopUpCloseAction(int Num)
    {
        AudioController.Play("uiボタンとテンキー");
        AppPopUpObj[Num-1].SetActive(false);
    }

    // おすすめアプリ
    private void AppJump(int Num)
    {
        // Each number opens its own fixed address; numbers outside 1 to 4 do nothing.
        switch (Num)
        {
            case 1:
                Application.OpenURL("http://apps.example/app1");
                break;
            case 2:
                Application.OpenURL("http://apps.example/app2");
                break;
            case 3:
                Application.OpenURL("http://apps.example/app3");
                break;
            case 4:
                Application.OpenURL("http://apps.example/app4");
                break;
        }
    }

    // チュートリアル変更
    private void TutorialChange(int Num)
    {
        // Pages wrap within 1 to 3. From page 3 the right arrow reaches 4 and resets to 1, and
        // from page 1 the left arrow reaches 0 and resets to 3. The sprite name is the page number
        // appended to tutrial_0, e.g. page 2 gives tutrial_02. Any Num other than 1 or 2 does
        // nothing.
        if (Num == 1)   // 右へ
        {
            AudioController.Play("uiボタンとテンキー");
            TutorialCnt++;
            
            if (TutorialCnt == 4)
            {
                TutorialCnt = 1;
            }
            TutorialSprite.SetSprite("tutrial_0" + TutorialCnt);
        }

        if (Num == 2)
        {
            AudioController.Play("uiボタンとテンキー");
            TutorialCnt--;

            if (TutorialCnt == 0)
            {
                TutorialCnt = 3;
            }
            TutorialSprite.SetSprite("tutrial_0" + TutorialCnt);
        }
    }

    //***************************************************//
    // @brief   透過させる
    //***************************************************//
    public IEnumerator GoAlpha0(tk2dSprite sprite, float sec, Action cb)
    {
        // Each frame adds half of Time.deltaTime, so the fade takes about 2 × sec seconds. With
        // sec = 1 and 0.02 s frames, aTime grows by 0.01 per frame and reaches 1 after about 100
        // frames. Alpha falls as 1 - aTime / sec, and cb runs once after the loop ends.
        float aTime = 0f;
        while (aTime < sec)
        {
            aTime += Time.deltaTime / 2;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - aTime / sec);
            yield return 0;
        }
        if (cb != null) cb();
        yield return 0;
    }

    //***************************************************//
    // @brief   不透過にする
    //***************************************************//
    public IEnumerator GoAlpha255(tk2dSprite sprite, float sec, Action cb)
    {
        // Mirrors GoAlpha0, with alpha rising as aTime / sec; it also lasts about 2 × sec seconds
        // because of the halved time step.
        float aTime = 0f;
        while (aTime < sec)
        {
            aTime += Time.deltaTime / 2;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, aTime / sec);
            yield return 0;
        }
        if (cb != null) cb();
        yield return 0;
    }

    //***************************************************//
    // @brief   フォーカス状態による拡大縮小可能フラグ
    //***************************************************//
    private void ScaleUpStat(bool stat)
    {
    }

    //***************************************************//
    // @breif   ステージ遷移時
    //***************************************************//
    // ステージ右移動
    public void RightMove()
    {
        // The click sound plays even when ScaleUp blocks the move.
        AudioController.Play("uiボタンとテンキー");
        if (!ScaleUp)
        {
            PrevStageState = StageStat.Stage.GetStageState();

            // Right cycles Bg1 → Bg3 → Bg2 → Bg1. Leaving Bg1 for Bg3 hides the right arrow, and
            // reaching Bg1 again shows both arrows.
            if (StagetState == StageStat.Stage.Bg1)
            {
                StageStat.Stage.SetStageState(StageStat.Stage.Bg3);
                Btn[1].gameObject.SetActive(false);
            }
            else if (StagetState == StageStat.Stage.Bg2)
            {
                StageStat.Stage.SetStageState(StageStat.Stage.Bg1);
                Btn[0].gameObject.SetActive(true);
                Btn[1].gameObject.SetActive(true);
            }
            else if (StagetState == StageStat.Stage.Bg3)
            {
                StageStat.Stage.SetStageState(StageStat.Stage.Bg2);
            }

            // Re-reading the shared state keeps StagetState in step with what StageMove and later
            // taps use.
            StagetState = StageStat.Stage.GetStageState();

            StageMove(PrevStageState);
        }
    }

    // ステージ左移動
    public void LeftMove()
    {
        AudioController.Play("uiボタンとテンキー");
        if (!ScaleUp)
        {
            PrevStageState = StageStat.Stage.GetStageState();

            // Left cycles Bg1 → Bg2 → Bg3 → Bg1, the reverse of RightMove. Leaving Bg1 for Bg2
            // hides the left arrow, and reaching Bg1 shows both arrows.
            if (StagetState == StageStat.Stage.Bg1)
            {
                StageStat.Stage.SetStageState(StageStat.Stage.Bg2);
                Btn[0].gameObject.SetActive(false);
            }
            else if (StagetState == StageStat.Stage.Bg2)
            {
                StageStat.Stage.SetStageState(StageStat.Stage.Bg3);
            }
            else if (StagetState == StageStat.Stage.Bg3)
            {
                StageStat.Stage.SetStageState(StageStat.Stage.Bg1);
                Btn[0].gameObject.SetActive(true);
                Btn[1].gameObject.SetActive(true);
            }

            StagetState = StageStat.Stage.GetStageState();

            StageMove(PrevStageState);
        }
    }

    // ステージ移動
    private void StageMove(int prevstage)
    {
        // The two backgrounds swap places instead of sliding: the old one takes the new one's slot
        // and the new one goes to the centre. Example: with Bg1 in the centre, LeftMove makes Bg2
        // current, so Bg1 moves to Bg2's old spot and Bg2 moves to TempCenterPos; a RightMove from
        // Bg2 swaps them back. Nothing moves while slide_on_flag is true.
        if (!slide_on_flag)
        {
            StageSet[prevstage].transform.localPosition = StageSet[StagetState].transform.localPosition;
            StageSet[StagetState].transform.localPosition = TempCenterPos;
        }
        else
        {
        }
    }

    //***************************************************//
    // @breif   アイテム選択時
    //***************************************************//
    //****************************//
    // @brief   モード選択
    //****************************//
    private void SelectMode(int SelectMode)
    {
        // Stores the mode that UseItemFrame dispatches on.
        ItemSelectMode = SelectMode;
    }

    //****************************//
    // @brief   選択
    //****************************//
    private void UseItemFrame(int ItemFrame)
    {
        // Modes 1, 2 and 3 all use single selection; any other value, including the dummy mode 0,
        // goes to MultipleItemSelect.
        switch (ItemSelectMode)
        {
            case 1:
                SingleItemSelect(ItemFrame);
                break;
            case 2:
                SingleItemSelect(ItemFrame);
                break;
            case 3:
                SingleItemSelect(ItemFrame);
                break;
            default:
                MultipleItemSelect(ItemFrame);
                break;
        }
    }

    //****************************//
    // @brief   複数アイテム選択
    //****************************//
    private void MultipleItemSelect(int ItemFrame)
    {
    }

    //****************************//
    // @brief   一つだけ選択
    //****************************//
    private void SingleItemSelect(int ItemFrame)
    {
        // A slot steps through three taps; ItemFrame runs from 1 to 5. The first tap on an
        // unselected slot selects it. A second tap opens the item zoom when some slot is selected
        // but not zoomed, and a third tap deselects the slot when some slot is selected and
        // zoomed. Example: tapping slot 2 three times sets ItemPush[1], then sets ItemUp[1] and
        // calls ItemUpScreen, then clears both flags.
        if ((ItemPush[ItemFrame - 1] == false))
        {
            AudioController.Play("アイテムUP_on");
            for (int LP = 0; LP < ItemUseFocus.Length; LP++)
            {
                // Selection is read from the frame sprite name, not from ItemPush. Each other slot
                // shown as on is turned off, and Manager is told its item is no longer in use.
                if ((ItemUseFocus[LP].GetCurrentSpriteDef().name == "item_box_on") && (LP != ItemFrame - 1))
                {
                    ItemUseFocus[LP].SetSprite("item_box_off");
                    ItemPush[LP] = false;
                    ItemUp[LP] = false;

                    Manager.SendMessage("ItemUseFlgOff", UseItemSprite[LP].GetCurrentSpriteDef().name);
                }
            }

            ItemUseFocus[ItemFrame - 1].SetSprite("item_box_on");
            ItemPush[ItemFrame - 1] = true;
        }
        else
        {
            // These tests look at all five slots, not only the tapped one.
            if (((ItemPush[0] == true) && (ItemUp[0] == false)) || ((ItemPush[1] == true) && (ItemUp[1] == false)) || ((ItemPush[2] == true) && (ItemUp[2] == false)) ||
                ((ItemPush[3] == true) && (ItemUp[3] == false)) || ((ItemPush[4] == true) && (ItemUp[4] == false)))
            {
                // The item name is the current sprite name of the tapped slot's item sprite.
                string ItemName = UseItemSprite[ItemFrame - 1].GetCurrentSpriteDef().name;
                ItemUpScreen(ItemName);

                for (int LP = 0; LP < ItemUseFocus.Length; LP++)
                {
                    if ((ItemUseFocus[LP].GetCurrentSpriteDef().name == "item_box_on") && (LP != ItemFrame - 1))
                    {
                        ItemUseFocus[LP].SetSprite("item_box_off");
                        ItemPush[LP] = false;
                        ItemUp[LP] = false;

                        Manager.SendMessage("ItemUseFlgOff", UseItemSprite[LP].GetCurrentSpriteDef().name);
                    }
                }

                ItemUseFocus[ItemFrame - 1].SetSprite("item_box_on");
                ItemUp[ItemFrame - 1] = true;
                ItemPush[ItemFrame - 1] = true;
            }
            else if (((ItemPush[0] == true) && (ItemUp[0] == true)) || ((ItemPush[1] == true) && (ItemUp[1] == true)) || ((ItemPush[2] == true) && (ItemUp[2] == true)) ||
                ((ItemPush[3] == true) && (ItemUp[3] == true)) || ((ItemPush[4] == true) && (ItemUp[4] == true)))
            {
                // This branch moves no item object; returning a zoomed item is done in
                // ItemBackBtnOnMouseDown.
                ItemUseFocus[ItemFrame - 1].SetSprite("item_box_off");
                ItemPush[ItemFrame - 1] = false;
                ItemUp[ItemFrame - 1] = false;

                // Slots shown as off whose item sprite is rendered get both flags cleared, so they
                // start again from the first tap.
                for (int LP = 0; LP < ItemUseFocus.Length; LP++)
                {
                    if ((ItemUseFocus[LP].GetCurrentSpriteDef().name == "item_box_off") && (UseItemSprite[LP].renderer.enabled == true))
                    {
                        ItemPush[LP] = false;
                        ItemUp[LP] = false;
                    }
                }
            }
        }
    }

    //****************************//
    // @brief   アイテム使用フレーム変更
    //****************************//
    private void FrameChange(int ItemFrame)
    {
        // If the slot is selected, it is turned off and its item sprite stops taking taps.
        if (ItemUseFocus[ItemFrame - 1].GetCurrentSpriteDef().name == "item_box_on")
        {
            ItemUseFocus[ItemFrame - 1].SetSprite("item_box_off");
            ItemPush[ItemFrame - 1] = false;
            ItemUp[ItemFrame - 1] = false;

            UseItemSprite[ItemFrame - 1].collider.enabled = false;
        }
        // Every off slot with a rendered item sprite then gets its collider back and its flags
        // cleared, so after this call all such slots are tappable and unselected.
        for (int LP = 0; LP < ItemUseFocus.Length; LP++)
        {
            if ((ItemUseFocus[LP].GetCurrentSpriteDef().name == "item_box_off") && (UseItemSprite[LP].renderer.enabled == true))
            {
                UseItemSprite[LP].collider.enabled = true;
                ItemPush[LP] = false;
                ItemUp[LP] = false;
            }
        }
    }

    //****************************//
    // @brief   アイテム取得時
    //****************************//
    private void ItemGetCheck()
    {
        // While any slot with a rendered item is shown as on, the colliders of every off slot with
        // a rendered item are disabled, so those slots cannot be tapped until FrameChange turns
        // their colliders back on.
        for (int LP = 0; LP < ItemUseFocus.Length; LP++)
        {
            if ((ItemUseFocus[LP].GetCurrentSpriteDef().name == "item_box_on") && (UseItemSprite[LP].renderer.enabled == true))
            {
                for (int j = 0; j < ItemUseFocus.Length; j++)
                {
                    if ((ItemUseFocus[j].GetCurrentSpriteDef().name == "item_box_off") && (UseItemSprite[j].renderer.enabled == true))
                    {
                        UseItemSprite[j].collider.enabled = false;
                    }
                }
            }
        }
    }

    //***************************************************//
    // @brief   ギミック演出
    //***************************************************//
    // UpScreen演出
    public void UpScreen(string UpScreenName)
    {
        // A gimmick zoom opens only when none is open; further calls do nothing until
        // BackBtnOnMouseDown clears UpScreenNameString. The name is also kept in BackBtnStr for
        // the close button.
        if (UpScreenNameString == "")
        {
            AM.AdHideBanner();
            AM.AdShowBanner2();

            AudioController.Play("アイテムUP_on");
            UpscreenCloseBtn.SetActive(true);
            UpscreenCloseBtn.collider.enabled = true;
            UpScreenNameString = UpScreenName;
            BackBtnStr = UpScreenName;
            // The stage arrows are hidden so the view cannot change while a gimmick is zoomed.
            Btn[0].gameObject.SetActive(false);
            Btn[1].gameObject.SetActive(false);

            ScaleUpStat(false);

            for (int LP = 0; LP < stage_gimmic_obj.Length; LP++)
            {
                // The matching gimmick moves to Bg1's load x and y but keeps its own z, so its
                // depth order is unchanged; only the first match moves.
                if (UpScreenName == stage_gimmic_obj[LP].name)
                {
                    stage_gimmic_obj[LP].transform.position = new Vector3(StagePos[0].x, StagePos[0].y, gimmic_pos[LP].z);
                    break;
                }
            }
        }
    }

    // ItemUpScreen演出
    public void ItemUpScreen(string UpScreenName)
    {
        // With no gimmick zoomed, the ads are switched and the item is zoomed over the stage. With
        // a gimmick zoomed, the ads stay as they are, the gimmick close button is swapped for the
        // item one, and the zoomed gimmick is hidden so the item shows in its place.
        if (UpScreenNameString == "")
        {
            AM.AdHideBanner();
            AM.AdShowBanner2();
            AudioController.Play("アイテムUP_on");

            // An item that is already zoomed is first returned to its load position, so at most
            // one item sits in the centre.
            if (ItemUpScreenNameString != "")
            {
                for (int LP = 0; LP < stage_item_gimmic_obj.Length; LP++)
                {
                    if (ItemUpScreenNameString == stage_item_gimmic_obj[LP].name)
                    {
                        stage_item_gimmic_obj[LP].transform.position = gimmic_item_pos[LP];
                        ItemUpScreenNameString = "";
                        break;
                    }
                }
            }

            ItemUpscreenCloseBtn.SetActive(true);
            ItemUpscreenCloseBtn.collider.enabled = true;
            ItemUpScreenNameString = UpScreenName;
            ItemBackBtnStr = UpScreenName;
            Btn[0].gameObject.SetActive(false);
            Btn[1].gameObject.SetActive(false);

            ScaleUpStat(false);

            for (int LP = 0; LP < stage_item_gimmic_obj.Length; LP++)
            {
                if (ItemUpScreenNameString == stage_item_gimmic_obj[LP].name)
                {
                    stage_item_gimmic_obj[LP].transform.position = new Vector3(StagePos[0].x, StagePos[0].y, gimmic_item_pos[LP].z);
                    break;
                }
            }
        }
        else if (UpScreenNameString != "")
        {
            AudioController.Play("アイテムUP_on");

            if (ItemUpScreenNameString != "")
            {
                for (int LP = 0; LP < stage_item_gimmic_obj.Length; LP++)
                {
                    if (ItemUpScreenNameString == stage_item_gimmic_obj[LP].name)
                    {
                        stage_item_gimmic_obj[LP].transform.position = gimmic_item_pos[LP];
                        ItemUpScreenNameString = "";
                        break;
                    }
                }
            }

            ItemUpscreenCloseBtn.SetActive(true);
            ItemUpscreenCloseBtn.collider.enabled = true;
            UpscreenCloseBtn.SetActive(false);
            ItemUpScreenNameString = UpScreenName;
            ItemBackBtnStr = UpScreenName;
            Btn[0].gameObject.SetActive(false);
            Btn[1].gameObject.SetActive(false);

            // GimmicUpObj is the Gimmic object, so this hides the zoomed gimmick child found by
            // name; ItemBackBtnOnMouseDown shows it again. FindChild with a plain name searches
            // direct children only.
            GimmicUpObj.transform.FindChild(UpScreenNameString).gameObject.SetActive(false);

            ScaleUpStat(false);

            for (int LP = 0; LP < stage_item_gimmic_obj.Length; LP++)
            {
                if (ItemUpScreenNameString == stage_item_gimmic_obj[LP].name)
                {
                    stage_item_gimmic_obj[LP].transform.position = new Vector3(StagePos[0].x, StagePos[0].y, gimmic_item_pos[LP].z);
                    break;
                }
            }
        }
    }

    //***************************************************//
    // @brief   戻るボタン用
    //***************************************************//
    // 戻る用選択処理
    public void BackBtnOnMouseDown(string BackBtnName)
    {
        // Closes a gimmick zoom. The ads return to the normal banner, and the arrows are restored
        // for the current stage: only the left one at Bg3, only the right one at Bg2 and both at
        // Bg1, matching what RightMove and LeftMove leave.
        AM.AdHideBanner2();
        AM.AdShowBanner();

        ScaleUpStat(true);
        if (StagetState == StageStat.Stage.Bg3)
        {
            Btn[0].gameObject.SetActive(true);
        }
        else if (StagetState == StageStat.Stage.Bg2)
        {
            Btn[1].gameObject.SetActive(true);
        }
        else if (StagetState == StageStat.Stage.Bg1)
        {
            Btn[0].gameObject.SetActive(true);
            Btn[1].gameObject.SetActive(true);
        }

        for (int LP = 0; LP < AppPopUpObj.Length; LP++)
        {
            // GameObject.Find returns only active objects, so this finds only the pop-ups that are
            // open, which are then hidden.
            if (GameObject.Find("App" + (LP + 1) + "PopUp"))
            {
                if (AppPopUpObj[LP].activeSelf == true)
                {
                    AppPopUpObj[LP].SetActive(false);
                }
            }
        }

        UpscreenCloseBtn.SetActive(false);

        // The gimmick is put back at its load position. If BackBtnName matches no gimmick,
        // UpScreenNameString keeps its value and UpScreen stays blocked.
        for (int LP = 0; LP < stage_gimmic_obj.Length; LP++)
        {
            if (BackBtnName == stage_gimmic_obj[LP].name)
            {
                stage_gimmic_obj[LP].transform.position = gimmic_pos[LP];
                UpScreenNameString = "";
                break;
            }
        }
    }

    // 戻る用選択処理
    public void ItemBackBtnOnMouseDown(string BackBtnName)
    {
        // With no gimmick zoomed, closing an item zoom returns fully to the stage view. With a
        // gimmick zoomed, it goes back to that gimmick: its close button and the hidden gimmick
        // come back, while the arrows and ads stay as the gimmick zoom left them.
        if (UpScreenNameString == "")
        {
            AM.AdHideBanner2();
            AM.AdShowBanner();

            ScaleUpStat(true);
            if (StagetState == StageStat.Stage.Bg3)
            {
                Btn[0].gameObject.SetActive(true);
            }
            else if (StagetState == StageStat.Stage.Bg2)
            {
                Btn[1].gameObject.SetActive(true);
            }
            else if (StagetState == StageStat.Stage.Bg1)
            {
                Btn[0].gameObject.SetActive(true);
                Btn[1].gameObject.SetActive(true);
            }

            ItemUpscreenCloseBtn.SetActive(false);

            for (int LP = 0; LP < stage_item_gimmic_obj.Length; LP++)
            {
                if (BackBtnName == stage_item_gimmic_obj[LP].name)
                {
                    stage_item_gimmic_obj[LP].transform.position = gimmic_item_pos[LP];
                    // Clearing ItemUpScreenNameString lets the next ItemUpScreen skip its return
                    // step.
                    ItemUpScreenNameString = "";
                    break;
                }
            }
        }
        else if (UpScreenNameString != "")
        {
            ScaleUpStat(true);
            ItemUpscreenCloseBtn.SetActive(false);
            UpscreenCloseBtn.SetActive(true);
        
            GimmicUpObj.transform.FindChild(UpScreenNameString).gameObject.SetActive(true);

            for (int LP = 0; LP < stage_item_gimmic_obj.Length; LP++)
            {
                if (BackBtnName == stage_item_gimmic_obj[LP].name)
                {
                    stage_item_gimmic_obj[LP].transform.position = gimmic_item_pos[LP];
                    ItemUpScreenNameString = "";
                    break;
                }
            }
        }
    }

    // Menu
    private void MenuOn()
    {
        AudioController.Play("uiボタンとテンキー");

        // Colliders of visible arrows and close buttons are turned off so that taps under the open
        // menu do not reach them; MenuOff turns them back on.
        if (Btn[0].gameObject.activeSelf == true)
        {
            Btn[0].collider.enabled = false;
        }
        if (Btn[1].gameObject.activeSelf == true)
        {
            Btn[1].collider.enabled = false;
        }
        if (UpscreenCloseBtn.gameObject.activeSelf == true)
        {
            UpscreenCloseBtn.collider.enabled = false;
        }
        if (ItemUpscreenCloseBtn.gameObject.activeSelf == true)
        {
            ItemUpscreenCloseBtn.collider.enabled = false;
        }

        // The big banner replaces every other ad element while the menu is open.
        AM.AdShowBigBanner();
        AM.AdHideBanner();
        AM.AdHideBanner2();
        AM.AdHideBanner3();
        AM.AdHideIcon();

        Menu.SetActive(true);
        BtnClose.SetActive(true);
    }
    private void MenuOff()
    {
        // Colliders are restored only on objects that are still active, so a button hidden in the
        // meantime keeps its collider disabled.
        if (Btn[0].gameObject.activeSelf == true)
        {
            Btn[0].collider.enabled = true;
        }
        if (Btn[1].gameObject.activeSelf == true)
        {
            Btn[1].collider.enabled = true;
        }
        if (UpscreenCloseBtn.gameObject.activeSelf == true)
        {
            UpscreenCloseBtn.collider.enabled = true;
        }
        if (ItemUpscreenCloseBtn.gameObject.activeSelf == true)
        {
            ItemUpscreenCloseBtn.collider.enabled = true;
        }

        // All banners and the icon are shown again, whether or not a zoom is open.
        AM.AdHideBigBanner();
        AM.AdShowBanner();
        AM.AdShowBanner2();
        AM.AdShowBanner3();
        AM.AdShowIcon();

        Menu.SetActive(false);
        BtnClose.SetActive(false);
    }

    //ギミックの発言
    private void UpScreenSerifu(string Name)
    {
        // Manager receives the raw hit name, and Update calls this for every raycast hit.
        Manager.SendMessage("GimmicAction", Name);
    }

    // おすすめアプリ
    private void StartStageSet()
    {
        // Stages 5, 10, 15 and 20 to 25 keep the walls and arrows as the scene sets them. Any
        // other number deactivates both wall objects and disables the two arrow UISprite
        // components, but their GameObjects stay active.
        switch (StageNum)
        {
            case 5:
                break;
            case 10:
                break;
            case 15:
                break;
            case 20:
                break;
            case 21:
                break;
            case 22:
                break;
            case 23:
                break;
            case 24:
                break;
            case 25:
                break;
            default:
                WallObj[0].SetActive(false);
                WallObj[1].SetActive(false);
                Btn[0].enabled = false;
                Btn[1].enabled = false;
                break;
        }
    }
    private void ActiveFalse()
    {
        // Called through Invoke from Start, after Awake has cached these objects by name.
        HelpObj.SetActive(false);
        Menu.SetActive(false);
        UpscreenCloseBtn.SetActive(false);
        ItemUpscreenCloseBtn.SetActive(false);
        BtnClose.SetActive(false);
    }
}
