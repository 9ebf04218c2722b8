/*
 * Plays the kickoff sounds in step with the animation by linking three frame labels to sound names
 * of the same text.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;

public class CBattleMCKickOff : BasePumpkinBehaviour
{
	public CBattleMCKickOff()
		: base()
	{

	}

    public override void OnStart()
    {
        base.OnStart();

        root.addFrameScript("snd_match_kickoff_1_part1", PlaySoundPart1);
        root.addFrameScript("snd_match_kickoff_1_part2", PlaySoundPart2);
        root.addFrameScript("snd_match_kickoff_2", PlaySoundPart3);
    }

    /// <summary>
    /// These handlers are virtual, so a subclass can replace the sound for any part.
    /// </summary>
    public virtual void PlaySoundPart1(CEvent e)
    {
        CSoundManager.Instance.PlaySound("snd_match_kickoff_1_part1");
    }

    public virtual void PlaySoundPart2(CEvent e)
    {
        CSoundManager.Instance.PlaySound("snd_match_kickoff_1_part2");
    }

    public virtual void PlaySoundPart3(CEvent e)
    {
        CSoundManager.Instance.PlaySound("snd_match_kickoff_2");
    }
}
