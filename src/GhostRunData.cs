/// <summary>
/// Holds display strings for the current combo, trick and score and for the last won and lost
/// combos, plus paired F and R flags for rail and tyre effects. It has no methods.
/// </summary>
public class GhostRunData
{
	public string comboString;
	public string trickString;
	public string comboScoreString;
	public string lastComboStringWon;
	public string lastTrickStringWon;
	public string lastComboScoreWon;
	public string lastComboStringLost;
	public string lastTrickStringLost;
	public string lastComboScoreLost;
	public string scoreString;
	
	public bool doRailGrindF;
	public bool doRailGrindR;
	public bool doTyreJumpF;
	public bool doTyreJumpR;
	public bool doTyreLandF;
	public bool doTyreLandR;
	public bool doTyreTouchF;
	public bool doTyreTouchR;
	public bool doTyreSkidF;
	public bool doTyreSkidR;
	public bool doTyreBurnF;
	public bool doTyreBurnR;
}
