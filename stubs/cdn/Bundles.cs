// Part of the CDN's stand-in: the names of the blank bundles it serves, one for each sound and picture that
// the program loads by name from the data folder (AssetBundleManager.GetAssetBundleBytes / HasAssetBundleBytes,
// through ResourceLoadAssetCompo, the atlas managers and StoryEventManager). Each name is made as the code
// makes it (the client's own naming methods over the tables' rows, or the literal the code passes); each
// bundle is a zip of one blank asset of its kind (.wav a sound, .prefab a picture's atlas object).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

public static class Bundles
{
	// CSoundManager.bgmNames, loaded by LoadAllBgm and read by Initialize.
	static readonly string[] s_Bgm = { "MainBGM_Main", "MainBGM_Manage", "MainBGM_Battle", "snd_card_background", "snd_music_gacha" };
	// The login's music (CSoundManager.PlayLoginBGM: "battle_bgm_earth"), and the sounds that the code passes
	// by name to CSoundManager.PlaySound and AssetBundleManager.ExecutePlaySoundAssetLoad.
	static readonly string[] s_Sounds = {
		"battle_bgm_earth", "snd_achievement", "snd_button_cancel", "snd_button_confirm", "snd_button_open1",
		"snd_card_acquire_part1", "snd_card_acquire_part2", "snd_card_normal_burst_part1", "snd_card_normal_burst_part2",
		"snd_card_normal_fly", "snd_card_special_burst_part1", "snd_card_special_burst_part2", "snd_card_special_fly",
		"snd_cashshop_st", "snd_info_ace", "snd_info_close",
		"snd_info_evolution", "snd_info_open", "snd_love_fail", "snd_love_success_part1", "snd_love_success_part2",
		"snd_love_success_part3", "snd_match_activate", "snd_match_breakthrough", "snd_match_cancel",
		"snd_match_Chapter_1", "snd_match_Chapter_2", "snd_match_get", "snd_match_goal", "snd_match_kickoff_1_part1",
		"snd_match_kickoff_1_part2", "snd_match_kickoff_2", "snd_match_lose", "snd_match_pass_part1",
		"snd_match_pass_part2", "snd_match_reward", "snd_match_shoot", "snd_match_shoot2", "snd_match_start",
		"snd_match_win", "snd_raid_warning", "snd_reardcard", "snd_sell", "snd_show_effect_get",
		"snd_show_effect_normal_starfall", "snd_show_effect_special_starfall", "snd_spirit_stone_enc_fail",
		"snd_spirit_stone_enc_success", "snd_upgrade_levelup", "snd_upgrade_rankup",
		// CSoundManager.PlaySkillElementSound, and PlayMatchBattle's "snd_match_battle{0}" of each
		// eMATCH_BATTLE_SOUND_TYPE (0 to 4).
		"snd_skill_fire", "snd_skill_light", "snd_skill_wind", "snd_skill_darkness",
		"snd_match_battle0", "snd_match_battle1", "snd_match_battle2", "snd_match_battle3", "snd_match_battle4" };
	// ThumbnailAtlasManager.StartLoadAtlas (ThumbnailAtlasManager.cs:34, 51, 66) and StoryEventManager.cs:661.
	static readonly string[] s_Atlases = { "BossIcon", "SkillIcon", "EventBoxIcon", "StoryEventAddition" };

	/// <summary>Name and asset extension of each bundle, from the code and the tables in the folder db.</summary>
	public static IEnumerable<KeyValuePair<string, string>> Names(string db)
	{
		var names = new Dictionary<string, string>();
		foreach (string s in s_Bgm.Concat(s_Sounds)) names[s] = ".wav";
		foreach (string a in s_Atlases) names[a] = ".prefab";

		ResourceManager rm = Singleton<ResourceManager>.Instance;
		List<Character> characters = Rows<Character>(Path.Combine(db, "Characters.xml"));
		foreach (Character c in characters)
		{
			names[rm.GetCardImageCSName(c)] = ".prefab";   // full card art (Loading.cs:147, FullSizeCard, BattleCard, ...)
			names[rm.GetCardImageCOName(c)] = ".prefab";   // cut-out art (BattleCompeteEffect, CBattleMCAttackDefense, ...)
		}
		// A card's voices ("snd_{0}_battle{1}" ...), the variants that the card info and the scout page play:
		// a player's battle, win, skill and lose lines, a manager's idle, ready and action lines
		// (CardInfoPopup.cs:225-262, GachaSceneTab.cs:75-115), under its Ch_Sound_ID (CSoundManager's
		// PlayCharSound and PlayRandomCharSound, PlayBattleLose) and its id (PlayBattleRandomCharSound).
		var player = new[] { ("battle", 3), ("win", 3), ("skill", 2), ("lose", 2) };
		var manager = new[] { ("idle", 3), ("ready", 3), ("action", 3) };
		foreach (Character c in characters)
			foreach (int id in new[] { c.Ch_Sound_ID, c.Key })
				foreach ((string line, int count) in c.Ch_Position.IsManager() ? manager : player)
					for (int n = 1; n <= count; n++)
						names[string.Format("snd_{0}_{1}{2}", id, line, n)] = ".wav";
		// The scout page's banners (GachaSceneTab.RefreshGachaInfo): the friend tab's, and each event's six.
		names["gachaBanner_FP_manager"] = ".prefab";
		foreach (GachaEvent g in Rows<GachaEvent>(Path.Combine(db, "GachaEvents.xml")))
			foreach (string colour in new[] { "red", "green", "blue", "yellow", "violet", "legend" })
				names["gachaBanner_event_" + colour + g.Key] = ".prefab";
		// The battle guide's five pages (BattleGuidePopup.GetGuideSprName), in each language's name
		// (UIUtil.ConvertToLocalizeSpriteName, full: none for ko, en's for ja, the language's own for the rest).
		for (int page = 1; page <= 5; page++)
			foreach (eLanguage language in System.Enum.GetValues(typeof(eLanguage)))
				if (language != eLanguage.xu)   // the switch's own cases (xu takes the default language's)
					names[Localized(string.Format("GuidePopup_{0:d2}", page), language)] = ".prefab";
		// ThumbnailAtlasManager.LoadAllThumbnailRoutine: seasons 1, 2, ... up to the first missing one;
		// ResourceManager.SetCharThumbnailImgSpr takes a card's atlas by its Ch_Season.
		for (int season = 1; characters.Any(c => c.Ch_Season == season); season++)
			names[rm.GetThumbnailAtlasName(season)] = ".prefab";
		foreach (string file in Directory.GetFiles(db, "*.xml"))
			foreach (XElement e in XDocument.Load(file).Descendants())
			{
				// Each match's background: the loading scene's and the Battle scene's battle_<background>
				// (Loading.cs:270, BackGroundPanelManager), the match info's map (MainMatchInfo.cs:352).
				string background = (string)e.Attribute("match_background");
				if (!string.IsNullOrEmpty(background))
				{
					names[rm.GetBattleBackgroundName(background)] = ".prefab";
					names[background] = ".prefab";
					// The match's music (CSoundManager.PlayBattleBGM, from BattleSceneManager.cs:88): "battle_bgm"
					// and the background's name from its last underscore on.
					if (background.Contains("_")) names["battle_bgm" + background.Substring(background.LastIndexOf('_'))] = ".wav";
				}
				// A story scene's background (SP_Background.cs:30) and music (SP_BGM.cs:47).
				if (e.Name == "Background" && !string.IsNullOrEmpty((string)e.Attribute("TextureName"))) names[(string)e.Attribute("TextureName")] = ".prefab";
				if (e.Name == "BGM" && !string.IsNullOrEmpty((string)e.Attribute("File"))) names[(string)e.Attribute("File")] = ".wav";
			}
		// The match info's map in PvP: the rival ace's team (MainMatchInfo.cs:345); the match's background
		// after it (MainMatchInfo.cs:497 to the team preview, MainBattleTeamFormationView.cs:1137), so also
		// the loading scene's and the Battle scene's battle_<map> and its music, as for a match's above.
		foreach (eChTeamID team in System.Enum.GetValues(typeof(eChTeamID)))
		{
			string map = rm.GetBackgroundName(team);
			names[map] = ".prefab";
			names[rm.GetBattleBackgroundName(map)] = ".prefab";
			names["battle_bgm" + map.Substring(map.LastIndexOf('_'))] = ".wav";
		}
		return names.OrderBy(n => n.Key, System.StringComparer.Ordinal);
	}

	static string Localized(string name, eLanguage language)
	{
		if (language == eLanguage.ko) return name;
		return string.Format("{0}_{1}", language == eLanguage.ja ? eLanguage.en : language, name);
	}

	/// <summary>A table's rows as the client reads them (its own handler and parser).</summary>
	static List<T> Rows<T>(string file) where T : new()
	{
		var handler = new InfoXmlDBHandler<T>();
		using (var reader = new StreamReader(file)) new SmallXmlParser().Parse(reader, handler);
		return handler.DataList;
	}
}
