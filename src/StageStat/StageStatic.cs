/*
 * Shared stage constants: three background indices, with MaxNum as their count, a static
 * current-stage state read and written through two accessors, and selection-mode codes.
 */
namespace StageStat
{
    public class Stage
    {
        public const int Bg1= 0;
        public const int Bg2= 1;
        public const int Bg3= 2;
        public const int MaxNum= 3;
		// 現在のステージの状態
		private static int stage_state;
		
		public static void SetStageState(int arg_stage_state)
		{
			stage_state= arg_stage_state;
		}
		
		public static int GetStageState()
		{
			return stage_state;
		}
   }
	
	public class SelectMode
	{
		public const int Multiple= 1; // 複数選択
		public const int Single= 2;   // 単一選択
		public const int Switch= 3;   // オンオフ
   }
	
}
