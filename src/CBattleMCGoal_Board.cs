/*
 * Places two score labels over the scoreboard number clips and fills them with the user and rival
 * scores. OnStart finds the clips and hides the board, FixedUpdate makes the labels follow the
 * clips, and SetGoalBoard shows the labels and writes the current scores.
 */
using UnityEngine;
using pumpkin.display;

public class CBattleMCGoal_Board : BasePumpkinBehaviour
{
	//OnStart is called once the SWF has been downloaded and prepared for display
	//as well as completely loaded.

	public GameObject m_LabelScoreUser;                   //말풍선 스코어.
	public GameObject m_LabelScoreRival;

    public MovieClip m_MC_TotalNum1;                      //프래임 위치 조절을 위한 엠씨(mc_Totalnum)
    public MovieClip m_MC_TotalNum2;

	public override void OnStart()
	{
		base.OnStart();

        m_MC_TotalNum1 = root.getChildByName<MovieClip>("mc_DPboard_Num1");
        m_MC_TotalNum2 = root.getChildByName<MovieClip>("mc_DPboard_Num2");

	    // The board stays hidden until another part of the game activates it.
	    gameObject.SetActive(false);
	}

	void FixedUpdate()
	{
        Debug.Log(m_MC_TotalNum1.scaleX);
        // SWF units are scaled by 0.01 and the label keeps its own z, e.g. clip (150, -40) puts
        // the label at (1.5, -0.4, z).
        m_LabelScoreUser.transform.localPosition = Vector3.right * 0.01f * m_MC_TotalNum1.x + Vector3.up * 0.01f * m_MC_TotalNum1.y + Vector3.forward * m_LabelScoreUser.transform.localPosition.z;
        m_LabelScoreRival.transform.localPosition = Vector3.right * 0.01f * m_MC_TotalNum2.x + Vector3.up * 0.01f * m_MC_TotalNum2.y + Vector3.forward * m_LabelScoreRival.transform.localPosition.z;
    }

	/// <summary>
	/// Reads each score when it is called, so call it after the score has changed.
	/// </summary>
	public void SetGoalBoard()
	{
		m_LabelScoreUser.SetActive(true);
		m_LabelScoreRival.SetActive(true);

		UILabel LabelScoreUser = m_LabelScoreUser.GetComponent<UILabel>();
		LabelScoreUser.text = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER).Score.ToString();

		UILabel LabelScoreRival = m_LabelScoreRival.GetComponent<UILabel>();
		LabelScoreRival.text = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_RIVAL).Score.ToString();
	}
}
