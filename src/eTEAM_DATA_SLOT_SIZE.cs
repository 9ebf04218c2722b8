// A team of 3 FW, 3 MF, 3 DF and a GK.
public enum eTEAM_DATA_SLOT_SIZE
{
	DEFAULT_CARD_SLOT_SIZE = 10,
}
