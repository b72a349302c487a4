/*
 * Runs a 15-cell sliding puzzle laid out five across and three down, with the empty cell tracked
 * in StateBlack. Start captures the piece positions, scrambles them with 2000 random moves and
 * walks the empty cell back to 0. After that, each tap on a "PBtn" cell calls SlideMove, which
 * swaps the tapped piece with the blank when they are adjacent and then checks the middle row for
 * a clear. A stored "advent" value instead locks every cell and enables PBtnClear.
 */
using UnityEngine;

public class SlidePazzule : MonoBehaviour {
	
	public GameObject Manager;
	
	/// <summary>
	/// Pic holds the pieces by their own index; MovePic holds them by the cell they now occupy.
	/// </summary>
	GameObject[] Pic = new GameObject[15];
	GameObject[] MovePic = new GameObject[15];
	
	Vector3[] PicPos = new Vector3[15];
	int[] RandomArry = new int[15];
	
	int StateBlack;
	
	/// <summary>
	/// Neighbours of each cell in the five-wide grid, for example cell 6 touches 1, 5, 7 and 11;
	/// PuzzleDirection gives the side for each entry.
	/// </summary>
	int[][] PuzzleRule = new int[][] {
	 	new int[]{1,5},
		new int[]{0,2,6},
		new int[]{1,3,7},
		new int[]{2,4,8},
		new int[]{3,9},
		
		new int[]{0,6,10},
		new int[]{1,5,7,11},
		new int[]{2,6,8,12},
		new int[]{3,7,9,13},
		new int[]{4,8,14},
		
		new int[]{5,11},
		new int[]{6,10,12},
		new int[]{7,11,13},
		new int[]{8,12,14},
		new int[]{9,13}
	};
	
	string[][] PuzzleDirection = new string[][] {
	 	new string[]{"right","bottom"},
		new string[]{"left","right","bottom"},
		new string[]{"left","right","bottom"},
		new string[]{"left","right","bottom"},
		new string[]{"left","bottom"},
		
		new string[]{"top","right","bottom"},
		new string[]{"top","left","right","bottom"},
		new string[]{"top","left","right","bottom"},
		new string[]{"top","left","right","bottom"},
		new string[]{"top","left","bottom"},
		
		new string[]{"top","right"},
		new string[]{"top","left","right"},
		new string[]{"top","left","right"},
		new string[]{"top","left","right"},
		new string[]{"top","left"}
	};
	
	/// <summary>
	/// Taps that walk the blank from cell StateBlack back to 0, read at index StateBlack-1; for
	/// example, a blank at 7 uses {6,5,0} and moves from 7 to 6, 5, then 0.
	/// </summary>
	int[][] PuzzleFormat = new int[][] {
		new int[]{0},  //0
		new int[]{1,0}, //1
		new int[]{2,1,0}, //2
		new int[]{3,2,1,0}, //3 
		new int[]{0}, //4
		
		new int[]{5,0}, //5
		new int[]{6,5,0}, //6
		new int[]{7,6,5,0}, //7
		new int[]{8,7,6,5,0}, //8
		new int[]{5,0}, //9
		
		new int[]{10,5,0}, //10
		new int[]{11,10,5,0}, //11
		new int[]{12,11,10,5,0}, //12
		new int[]{13,12,11,10,5,0} //13
	};
	
	public 	bool ClearFlg;
	bool TestFlg;
	

	/// <summary>
	/// Blocks taps while a move is checked; ClerCheck reopens them unless the puzzle is solved.
	/// </summary>
	bool TapFlg = true;

	void Start () {
		
		if(!ClearFlg){
			if( PlayerPrefs.GetString("AdventItem_PBtnClear",string.Empty) == "advent"){
				for (int i = 0; i < Pic.Length; i++) {
					GameObject.Find("PBtn"+i.ToString()).collider.enabled = false;
				}
			GameObject.Find("PBtnClear").collider.enabled = true;
			}
			else{
				
				//パズルの初期位置を取る
				for(int i=0; i<Pic.Length;i++){
					Pic[i] = GameObject.Find("Pic"+i.ToString());
					PicPos[i] = Pic[i].transform.localPosition;
					RandomArry[i] = i;
				}
				int BlackPos = 0;
				for(int i =0; i<RandomArry.Length;i++){
					if(RandomArry[i]==RandomArry.Length-1){
						BlackPos = i;	
					}
				}
			
				//最初の位置を元に戻す
				for(int i = 0;i < Pic.Length; i++){
					// RandomArry holds 0 to 14 in order here, so each piece goes back to its own
					// captured position.
					Pic[i].transform.localPosition = PicPos[RandomArry[i]];
				}
			
			
				//現在位置を初期化
				for(int i=0; i<MovePic.Length; i++){
						// Fills each cell slot with the piece that sits at that cell's position.
						for(int j =0; j<MovePic.Length; j++){
						if(PicPos[i]==Pic[j].transform.localPosition){
							MovePic[i] =Pic[j];
						}
					}
				}
				// Cell 0 is taken as the empty cell at the start.
				StateBlack=0;
			
				for(int i =0; i<2000; i++){
					// The int overload of Random.Range excludes its upper bound, so cells 0 to 13
					// are drawn; a draw that is not beside the blank does nothing.
					int MoveNo = Random.Range(0,RandomArry.Length-1);
					SlideMove(MoveNo);
				}
				SlideFormat();
			
				// Set only after shuffling, so the scramble moves never run ClerCheck.
				TestFlg = true;	
			}
		}
		
	}
	
	void SlideFormat(){
		//パズルの形を揃える（強制的に完成してればそのまま移動完了）
		//f 「StateBlackNo-1」の配列で振り分け→SlideMoveを呼べばいい
		
	
		if(StateBlack==0){
			return;
		}
		
		int[] ClearFormat = PuzzleFormat[StateBlack-1];
		
		Debug.Log("Test : "+(StateBlack-1));
		
		for(int i=0; i <ClearFormat.Length; i++){
		 	SlideMove(ClearFormat[i]);
		}
		
		
	}
	
	void SlideMove(int No){
		
		if(!TapFlg){
			return;
		}
		
		
		bool HitFlg = false;
		
		int[] LocalPuzzleRule = PuzzleRule[No];
		string[] LocalPuzzleDirection = PuzzleDirection[No];
		
		int HitNo = 0;
		string HitDirection = string.Empty;
		
		for(int i=0; i<LocalPuzzleRule.Length; i++){
			// A hit means the blank is a neighbour of the tapped cell, and HitNo is then the
			// blank's cell.
			if(LocalPuzzleRule[i]==StateBlack){
				HitFlg = true;
				HitNo = LocalPuzzleRule[i];
				HitDirection = LocalPuzzleDirection[i];
			}
		}
		
		if(!HitFlg){
			return;
		}
		
		TapFlg = false;
		
		
		// Swaps both the positions of the two objects and their slots, after which the tapped cell
		// becomes the blank.
		Vector3 MoveNoPos = MovePic[No].transform.localPosition;
		
		MovePic[No].transform.localPosition = MovePic[HitNo].transform.localPosition;
		MovePic[HitNo].transform.localPosition = MoveNoPos;
		
		
		
		GameObject PicTmp = MovePic[No];
		MovePic[No] =  MovePic[HitNo];
		MovePic[HitNo] =  PicTmp;
		
		
		StateBlack = No;
		
		if(TestFlg)
			ClerCheck();
		
		if(!TestFlg)
			TapFlg = true;
		
	}
	
	void ClerCheck(){
		int ClearCount = 0;
		// Only cells 5 to 9, the middle row, are checked: each piece's name after its first three
		// characters must equal its cell, as "Pic7" in cell 7.
		for(int i = 5; i < 5+5; i++){
			int ClearCheck = int.Parse(MovePic[i].name.Substring(3));
			Debug.Log(ClearCheck);
			if(ClearCheck==i){
				ClearCount++;	
			}	
		}
		
		if(ClearCount!=5){
			TapFlg = true;
		}else{
			//f わざわざboolにいれてクリアフラグを立てるのは、テストでクリアになってもしまわないようにするため
			ClearFlg = true;
			
			// Once solved, every cell is locked and Manager receives "LampOk".
			for (int i = 0; i < Pic.Length; i++) {
				GameObject.Find("PBtn"+i.ToString()).collider.enabled = false;
			}
			ClearOk();
			
		}
	}
	

	void ClearOk(){
		Debug.Log("LampOk");
		Manager.SendMessage("LampOk");

	}

	void Update(){
		
		if(Input.GetMouseButtonDown(0)){
			
			Ray ray;             
			RaycastHit hit;             

			ray = Camera.main.ScreenPointToRay(Input.mousePosition);              
			
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)){
				
				string gameObjectName = hit.transform.name;
				
				// Names like "PBtn7" map to the tapped cell; a name with no number after the
				// prefix (PBtnClear) is skipped.
				int MoveNoInt;
				if( gameObjectName.Length>=5 && gameObjectName.Substring(0,4) == "PBtn" && int.TryParse(gameObjectName.Substring(4), out MoveNoInt)){
					
					SlideMove( MoveNoInt );
					
				}
			}
		}
		
	}

}
