/// <summary>
/// Layers the scripts test by number. UI objects are on layer 8 (TutorialManager and
/// StoryEventManager set it); objects drawn into the character render texture are on their own.
/// </summary>
public enum eLAYER
{
	NGUI = 8,
	RENDER_CHARACTER = 9,
}
