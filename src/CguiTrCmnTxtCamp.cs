/// <summary>
/// Shows one campaign text at a time from those whose bits are set in the flag given to
/// SetCampainFlg. Each time the animation finishes, Run picks the next set campaign, swaps the text
/// layer sprite and plays again. A flag of 0 leaves the display alone.
/// </summary>
public class CguiTrCmnTxtCamp : CguiAe
{
	public enum eCampainFlag{
		costDown = 1 << 0,
		randUp = 1 << 1
	}
	
	//自身のレイヤーIDリスト
	private enum eLayer
	{
		txt = 0,
	}
	//自身のスプライトIDリスト
	private enum eSprite
	{
		costDown = 0,
		randUp = 1,
	}
	
	private enum eCampainType
	{
		costDown = 0,
		randUp = 1,	
		
		num
	}
	
	//表示する対象
	private int _dispCamp;
	
	private int _nowCamp;
	
	public void SetCampainFlg(int flag){
		_dispCamp = flag;
	}
	
	protected override void Init(){
		
		base.Init();
		
		_nowCamp = 0;
	}
	
	protected override void Run()
	{
		base.Run();
		if(_ae.IsPlaying() == false){
			if(_dispCamp != 0){
				int count = 0;
				int setID = -1;
				// Scans at most eCampainType.num entries from _nowCamp and moves _nowCamp on each
				// step. It takes the first entry whose bit is set. Flag 3 alternates costDown and
				// randUp. With flag 2 and _nowCamp 0, it skips costDown, picks randUp and leaves
				// _nowCamp at 0.
				while(true){
					
					int campID = 0;
					int nextID = _nowCamp;
					switch(_nowCamp){
						case (int)(eCampainType.costDown):
							campID = (int)(eCampainFlag.costDown);
							break;
						case (int)(eCampainType.randUp):
							campID = (int)(eCampainFlag.randUp);
							break;
					}
					
					_nowCamp++;
					if(_nowCamp >= (int)(eCampainType.num)){
						_nowCamp = 0;
					}
					
					if((_dispCamp & campID) != 0){
						setID = nextID;
						break;
					}
					count++;
					if(count >= (int)(eCampainType.num)){
						break;	
					}
				}
				
				// A flag with no known bit, such as 4, finds nothing, so setID stays -1 and
				// nothing plays.
				if(setID != -1){
					// setID is an eCampainType value used directly as the _changeSprite index, so
					// the sprite order must match that enum.
					_ae.SetLayerSprite(ConvLayerIdx( (int)(eLayer.txt)) , _changeSprite[setID] );
					Play(0);
				}
			}
		}
	}
}
