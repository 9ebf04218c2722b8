/*
 * Plays the matching battle effect clips on both sides of the screen. The left side shows attack
 * if the user player is the current attacker and defense otherwise, and the right side shows the
 * opposite. A frame script on the last frame of the attack clip deactivates that clip's host
 * object. OnDisable rewinds all four clips to frame 0.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;

public class CBattleMCEffect : MonoBehaviour {
	// ------------------------------------------------------ MovieClip
	public MovieClipBehaviour m_MC_Left_Attack;
	public MovieClipBehaviour m_MC_Left_Defense;
	public MovieClipBehaviour m_MC_Right_Attack;
	public MovieClipBehaviour m_MC_Right_Defense;
	// メンバ
	private MovieClipBehaviour m_MC_Effect_Show;
	
	private pumpkin.display.DisplayObject m_OP_DisObject;

	void OnDisable()
	{
		m_MC_Left_Attack.movieClip.gotoAndStop(0);
		m_MC_Left_Defense.movieClip.gotoAndStop(0);
		m_MC_Right_Attack.movieClip.gotoAndStop(0);
		m_MC_Right_Defense.movieClip.gotoAndStop(0);
	}
	
	/// <summary>
	/// Exactly one clip per side is active. m_MC_Effect_Show records the attack clip so its end can
	/// be hooked.
	/// </summary>
	public void Play()
	{		
		User player = Singleton<BattleInfo>.Instance.UserPlayer;
		
		// { 画面のエフェクトアニメーションを表示
		if( BattlePlayManager.Instance.Attacker == player )
		{
			// 攻撃側: 左表示
			m_MC_Left_Attack.gameObject.SetActive(true);
			m_MC_Left_Defense.gameObject.SetActive(false);
			
			m_MC_Left_Attack.movieClip.gotoAndPlay(0);
			
			// 防御側: 右に表示
			m_MC_Right_Attack.gameObject.SetActive(false);
			m_MC_Right_Defense.gameObject.SetActive(true);
			
			m_MC_Right_Defense.movieClip.gotoAndPlay(0);
			
			m_MC_Effect_Show = m_MC_Left_Attack;
		}
		else
		{
			// 防御側: 左に表示
			m_MC_Left_Attack.gameObject.SetActive(false);
			m_MC_Left_Defense.gameObject.SetActive(true);
			
			m_MC_Left_Defense.movieClip.gotoAndPlay(0);
			
			// 攻撃側: 右に表示
			m_MC_Right_Attack.gameObject.SetActive(true);
			m_MC_Right_Defense.gameObject.SetActive(false);
			
			m_MC_Right_Attack.movieClip.gotoAndPlay(0);
			
			m_MC_Effect_Show = m_MC_Right_Attack;
		}
		// } 画面のエフェクトアニメーションを表示
		
		m_MC_Effect_Show.movieClip.addFrameScript(
		m_MC_Effect_Show.movieClip.totalFrames
		,HideMovieClip);
	}
	
	void HideMovieClip(CEvent e)
	{
		// Walks from the clip to its parent Stage and then to the host component. The cast throws
		// InvalidCastException if the parent is not a Stage.
		MovieClip source = (MovieClip)e.target;
		pumpkin.display.Stage Stage = (Stage)source.parent;
		Component scriptHostGameObj = Stage.host;
		scriptHostGameObj.transform.gameObject.SetActive(false);
	}
}
