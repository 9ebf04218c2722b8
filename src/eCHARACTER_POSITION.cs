// The tutorial's line groups (0-based), as its team lists count them: MAX - 1 lists.
public enum eCHARACTER_POSITION
{
	GK = 3,
	MAX = 5,
}
