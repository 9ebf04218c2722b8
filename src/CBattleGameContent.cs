/// <summary>
/// Holds per-battle score values: score, total, MVP, time and match-player points, plus how the
/// turn was won. Everything starts at zero or NOTHING.
/// </summary>
public class CBattleGameContent {

	public CBattleGameContent()
	{
		Score		= 0;
		TotalPoint	= 0;
		MVPPoint	= 0;
		TimePoint	= 0;
		MatchPlayerPoint = 0;
		TurnWinType		 = eFIGHTPOINT.NOTHING;
	}

	public int			Score {get;set;}
	public int			TotalPoint {get;set;}
	public int			MVPPoint {get;set;}
	public int			TimePoint {get;set;}
	public int			MatchPlayerPoint {get;set;}
	public eFIGHTPOINT	TurnWinType {get;set;}

	/// <summary>
	/// Restores the constructor's values so the same instance can be reused.
	/// </summary>
	public void InitContent()
	{
		Score = 0;
		TotalPoint = 0;
		MVPPoint = 0;
		TimePoint = 0;
		MatchPlayerPoint = 0;
		TurnWinType = eFIGHTPOINT.NOTHING;
	}
}
