/*
 * Holds sponsor season state and two mission lists, chain missions and sponsor missions, that are
 * found and replaced by id. The getters return null when no entry matches or the index is past the
 * end. The setters only replace an existing entry with the same id and never add one.
 */
using System.Linq;

public class SponsorManager : Singleton<SponsorManager> {
	public const string c_strSponsorName = "ma_na_{0}";
	public const int c_nBigBallId = 101;

	public bool m_bReqShowPopup = false;
	public System.DateTime SeasonEndTime;
	public System.Collections.Generic.List<BasicChainMission> CMissionList = new System.Collections.Generic.List<BasicChainMission>();
	public System.Collections.Generic.List<BasicSponsorMission> SMissionList = new System.Collections.Generic.List<BasicSponsorMission>();
	/// <summary>
	/// 1209600 seconds is 14 days.
	/// </summary>
	public uint SeasonTermSec = 1209600;

	public BasicChainMission? GetCMission(int MissionId){
		// Returns the first match, so later entries with a duplicate id are never found.
		foreach(var prop in CMissionList.Where(prop => prop.mission_id == MissionId)) {
			return prop;
		}
		return null;
	}

	public void SetCMission(BasicChainMission newStruct){
		// An id that is not already in the list is ignored.
		for(int i=0; i<CMissionList.Count; ++i) {
			if(CMissionList[i].mission_id == newStruct.mission_id) {
				CMissionList[i] = newStruct;
				return;
			}
		}
	}

	public BasicSponsorMission? GetSMission(int SponsorId){
		foreach(var prop in SMissionList.Where(prop => prop.sponsor_id == SponsorId)) {
			return prop;
		}
		return null;
	}

	public void SetSMission(BasicSponsorMission newStruct){
		for(int i=0; i<SMissionList.Count; ++i) {
			if(SMissionList[i].sponsor_id == newStruct.sponsor_id) {
				SMissionList[i] = newStruct;
				return;
			}
		}
	}

	public BasicSponsorMission? GetSMissionIndex(int index)
	{
		return (index < SMissionList.Count) ? (BasicSponsorMission?)SMissionList[index] : null;
	}

	/// <summary>
	/// Sort comparison that puts status 1 first, status 2 last and everything else in between; for
	/// example, statuses 2, 0, 1 sort to 1, 0, 2.
	/// </summary>
	public static int SortByComplete(BasicChainMission A, BasicChainMission B){
		if(A.status == 1 && B.status == 1){
			return 0;
		}else if(A.status == 1){
			return -1;
		}else if(B.status == 1){
			return 1;
		}else if(A.status == 2 && B.status == 2){
			return 0;
		}else if(A.status == 2){
			return 1;
		}else if(B.status == 2){
			return -1;
		}else{
			return 0;
		}
	}

}
