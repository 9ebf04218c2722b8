// Notice : POW, TEC, PHY, SPD는 고유 수치, so 변경 지양!
public class CardBasicStat
{
	public CardBasicStat()
	{
	}

	public int POW { get; set; }

	public int TEC { get; set; }

	public int PHY { get; set; }

	public int SPD { get; set; }

	public void SetData( int pow, int tec, int phy, int spd )
	{
		POW = pow;
		TEC = tec;
		PHY = phy;
		SPD = spd;
	}
}
