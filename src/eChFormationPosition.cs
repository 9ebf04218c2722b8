/// <summary>
/// The rows of the formation screen, from the front: FW, MF, DF, GK. MAX is the number of rows,
/// which is also the most cards a row can hold (a 4-x-x formation has MAX forwards).
/// </summary>
public enum eChFormationPosition
{
	FW = 0,
	MF,
	DF,
	GK,
	MAX,
}
