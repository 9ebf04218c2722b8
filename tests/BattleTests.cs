using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Matches and the battle engine: the failed complete re-sent to the server's stand-in, then the rules
// the engine rests on, through the project's own classes (skills made by name from the Skills table's
// ids, effects stacking on cards, targets, weather, turn order).
public class BattleTests
{

    static DBManager LoadTables()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        TutorialManager.CreateInstance = false;   // a new run of the program: no tutorial under way (static)
        bool loaded = false;
        DBManager.Instance.AllLoadResourceXml(() => loaded = true);
        Assert.True(loaded);
        return DBManager.Instance;
    }

    /// <summary>A made-up 4-3-3-1 side (f433: FW 3, MF 3, DF 4, GK 1) of the table's characters.</summary>
    internal static ArrayList Team(ushort lv)
    {
        int[] ids = { 10301, 10101, 10302, 10401, 10402, 10403, 10501, 10502, 10503, 10501, 10601 };
        var list = new ArrayList();
        for (int i = 0; i < ids.Length; i++)
        {
            var card = new Card();
            card.data = new InvenCard(Singleton<HandleGenerator>.Instance.Gen(), ids[i], lv, 0, 0, 0, 0, 0, 0, 0, new byte[] { 1, 0, 0, 0 });
            card.IsGK = i == ids.Length - 1;
            card.data.CalcGameStats();
            list.Add(card);
        }
        return list;
    }

    static BattleInfo TwoSides()
    {
        BattleInfo info = Singleton<BattleInfo>.Instance;
        info.UserPlayer = new Player();
        info.RivalPlayer = new Enemy();
        info.SetPlayerCards(Team(10), FormationType.f433);
        info.SetRivalCards(Team(1), FormationType.f433);
        // The Battle scene's skill manager (the skills' targets ask it about timing conditions).
        new GameObject("BattleSkillManager").AddComponent<BattleSkillManager>();
        return info;
    }

    /// <summary>Logs in to the server's stand-in (as NetworkTests do: the managers of the first scene,
    /// the hub's guest, the patch version, the CDN probe) and runs the job against it.</summary>
    static void WithServer(Action<GameServer> job)
    {
        Scenes.Reset();
        Scenes.Create(typeof(InitManager));
        var server = new GameServer { Verbose = false };
        server.Start();
        try
        {
            GuestOfTheLocalServer();
            Assert.NotNull(NetworkManager.Instance);
            Assert.NotNull(ChatNetworkManager.Instance);
            Assert.NotNull(DRATADEXPushManager.Instance);
            Engine.Frame();   // their Start
            NetworkManager.Instance.InitByName(string.Empty);
            Assert.True(Until(() => Got(server, MSG_COMMAND.CS_SPONSOR_LIST)));
            job(server);
        }
        finally
        {
            server.Stop();
            NetworkManager.Instance.Initialize();
            ChatNetworkManager.Instance.Initialize();
        }
    }

    static bool Got(GameServer server, MSG_COMMAND cmd) { lock (server.Received) return server.Received.Contains(cmd); }

    [Fact]
    public void AFailedCompleteIsKeptAndResentToTheServerWhichAnswersIt()
    {
        LoadTables();
        WithServer(server =>
        {
            // The match ended while the connection was down: StageEnd keeps the complete packet
            // (under the logged-in player's key).
            MatchManager.Instance.SaveFailMatchComplete(eFAILMATCH.MATCH, new CS_MatchComplete { match_id = 10101, point = 3, lose_point = 1, score = 987654 });
            string key = OptionManager.Instance.GetPlayerPrefsKey(MatchManager.c_SaveSendFailMatch);
            Assert.NotEmpty(PlayerPrefs.GetString(key));
            MatchManager.Instance.SendCompleteFailMsg();
            Assert.True(Until(() => PlayerPrefs.GetString(key) == string.Empty));
            Assert.Equal(987654, PlayerPrefs.GetInt("LastMatchScore"));
            Assert.Equal(987654u, PlayerAssetManager.Instance.AssetInfo.BestScore);
        });
    }

    /// <summary>The player's side against match 10101's opponents, as the team preview makes them from the
    /// Matchs row, then the Battle scene as the host loads it (its layout stands blank: host/BattleNeeds.cs).
    /// Auto play is offered for a match already won (as the login's match list gives it). The match
    /// starts at a set time of the program, which seeds its draws (BattlePlayManager.Initialize).</summary>
    static BattleInfo EnterMatch(eCHAPTER chapter, bool auto, float startAt = 60f)
    {
        Assert.True(Engine.Run(100000, () => Time.time >= startAt));
        BattleInfo info = Singleton<BattleInfo>.Instance;
        info.UserPlayer = new Player();
        info.RivalPlayer = new Enemy();
        info.SetPlayerCards(Team(10), FormationType.f433);
        Match match = DBManager.Instance.GetGameMatch(10101);
        info.SetMatchData(eCONTENT.NORMAL, chapter, DBManager.Instance.GetGameChapter(1001), match, eWEATHER.NONE, match.match_background);
        var view = new GameObject("MainBattleTeamFormationView").AddComponent<MainBattleTeamFormationView>();
        const System.Reflection.BindingFlags Own = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        typeof(MainBattleTeamFormationView).GetField("m_Match", Own).SetValue(view, match);
        typeof(MainBattleTeamFormationView).GetMethod("SetRivalPlayerCards", Own).Invoke(view, new object[] { true });
        Assert.Equal(11, info.RivalPlayer.m_CardList.Count);
        MatchManager.Instance.dicMatch[match.match_id] = new BasicMatch { MatchId = match.match_id, MatchStatus = 1, sMission = new BasicMission { MissionStatus = new byte[3], Value = new ushort[3] } };
        PlayerPrefs.SetInt(BattleAutoAIManager.c_strSaveAutoAI, auto ? 1 : 0);
        Scenes.Load("Battle");
        return info;
    }

    static bool Reached(eSTATE_BATTLESCENE state, int frames = 30000)
    {
        return Engine.Run(frames, () => BattleSceneManager.Instance.m_CurrentBattleState == state);
    }

    /// <summary>The kick-off is a draw: the match is entered again until the player wins it.</summary>
    static void PlayersKickOff(eCHAPTER chapter)
    {
        for (int tries = 0; ; tries++)
        {
            Assert.True(tries < 30);
            LoadTables();
            Scenes.Create(typeof(InitManager));
            EnterMatch(chapter, chapter == eCHAPTER.FREE, 60f + tries);
            Assert.True(Reached(eSTATE_BATTLESCENE.STATE_INTRO, 100));
            if (BattlePlayManager.Instance.BallOwnCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) return;
        }
    }

    [Fact]
    public void AWholeMatchIsPlayedToItsEndAndItsScoreIsSentToTheServer()
    {
        LoadTables();
        WithServer(server =>
        {
            BattleInfo info = EnterMatch(eCHAPTER.FREE, true);
            Assert.True(Reached(eSTATE_BATTLESCENE.STATE_STAGEEND));
            CBattleGameContent user = BattlePlayManager.Instance.GetGameContent(info.UserPlayer);
            CBattleGameContent rival = BattlePlayManager.Instance.GetGameContent(info.RivalPlayer);
            Assert.Equal(user.Score > rival.Score ? eSTAGERESULT.WIN : user.Score < rival.Score ? eSTAGERESULT.LOSE : eSTAGERESULT.DRAW, BattlePlayManager.Instance.StageResult);
            Assert.True(Until(() => Got(server, MSG_COMMAND.CS_MATCH_COMPLETE)));
            // The server's reply carries the match's total points back.
            Assert.True(Until(() => PlayerPrefs.GetInt("LastMatchScore") == BattlePlayManager.Instance.GetMatchTotalPoint(user)));
            Assert.True(user.Score + rival.Score <= 1);   // a goal ends the stage (BattleState_GoalEnd)
        });
    }

    [Fact]
    public void WhenTheClockRunsOutTheMatchEndsInATimeOverWithTheScoreAsItStands()
    {
        LoadTables();
        Scenes.Create(typeof(InitManager));
        EnterMatch(eCHAPTER.FREE, true);
        Assert.True(Reached(eSTATE_BATTLESCENE.STATE_START));
        BattlePlayManager.Instance.BattleEndTime = BattlePlayManager.Instance.Round;   // the match's last minute
        Assert.True(Reached(eSTATE_BATTLESCENE.STATE_TIMEOVER, 2000));
        Assert.True(Reached(eSTATE_BATTLESCENE.STATE_STAGEEND, 2000));
        Assert.Equal(eSTAGERESULT.DRAW, BattlePlayManager.Instance.StageResult);   // no goal yet
    }

    [Fact]
    public void WithAutoPlayTheAIPlaysThePlayersKickOff()
    {
        PlayersKickOff(eCHAPTER.FREE);
        Assert.True(BattleAutoAIManager.Instance.m_EnableAuto);
        // No command is clicked: the AI passes at the kick-off for the player.
        Assert.True(Reached(eSTATE_BATTLESCENE.STATE_START, 2000));
    }

    [Fact]
    public void ThePlayerPlaysAWholeMatchWithTheCommandPanelsButtons()
    {
        PlayersKickOff(eCHAPTER.NORMAL);
        Assert.False(BattleAutoAIManager.Instance.m_EnableAuto);   // auto play is for matches already won
        var clicked = new System.Collections.Generic.HashSet<string>();
        // Each time the panel offers commands, the player clicks the first one offered.
        Assert.True(TapTheFirstCommandUntilTheEnd(60000, f => clicked.Add(f)));
        // The kick-off pass, then the commands of play, each carried out by the player's card.
        Assert.Contains("KickOffPassCommandClick", clicked);
        Assert.True(clicked.Count > 1);
    }

    [Fact]
    public void EveryConditionEffectAndTargetIdOfTheSkillsTableMakesItsClass()
    {
        // BattleSkillManager and CardSkill make the skill parts by the enum name of the table's id.
        System.Reflection.Assembly Game = typeof(CardSkill).Assembly;
        Type[] made = Enum.GetValues(typeof(eSKCONDITION)).Cast<eSKCONDITION>()
            .Where(c => c != eSKCONDITION.NOTHING && c != eSKCONDITION.SK_Con_AtOnlyTurn).Select(c => Game.GetType(c.ToString()))
            .Concat(Enum.GetValues(typeof(eSKEFFECT)).Cast<eSKEFFECT>().Where(e => e != eSKEFFECT.NOTHING && (int)e < 1000).Select(e => Game.GetType(e.ToString())))
            .Concat(Enum.GetValues(typeof(eSKTARGET)).Cast<eSKTARGET>().Where(t => t.ToString().StartsWith("SK_Tar_")).Select(t => Game.GetType(t.ToString())))
            .ToArray();
        Assert.All(made, t => Assert.True(t != null && (typeof(SK_Con_Base).IsAssignableFrom(t) || typeof(SK_Eff_Base).IsAssignableFrom(t) || typeof(SK_Tar_Base).IsAssignableFrom(t))));
    }

    [Fact]
    public void ConditionsCheckTheTargetsHpShareElementAndType()
    {
        DBManager db = LoadTables();
        BattleInfo info = TwoSides();
        Card card = info.UserPlayer.GetCard(0);
        card.HP = card.MaxHP * 0.3f;
        var cs = new CardSkill();
        cs.CreatePassiveSkill(card, db.GetSkill(201), info.UserPlayer);
        Func<SK_Con_Base, int, bool> valid = (con, value) => { con.SetCondition(cs, value, card, info.UserPlayer); return con.IsValidSkillEffect(); };

        Assert.True(valid(new SK_Con_Ace_UnderHP(), 50));
        Assert.False(valid(new SK_Con_Ace_UnderHP(), 20));
        Assert.True(valid(new SK_Con_Ace_OverHP(), 20));
        Assert.Equal(card.data.CharInfo.Ch_Element == eChElement.fire, valid(new SK_Con_Ace_Fire(), 0));
        Assert.Equal(card.data.CharInfo.Ch_Type == eChType.PHY, valid(new SK_Con_Ace_TypePHY(), 0));
        card.data.CharInfo.Ch_Element = eChElement.fire;
        Assert.True(valid(new SK_Con_Ace_Fire(), 0));
    }

    [Fact]
    public void AnAddOnEffectStacksUpToItsLimitAndAWeakerPassiveDecreaseIsOnlyRefreshed()
    {
        DBManager db = LoadTables();
        BattleInfo info = TwoSides();
        Card target = info.RivalPlayer.GetCard(0);
        Skill addOn = db.GetSkill(201);
        addOn.Sk_skill_addon = 1;
        addOn.Sk_addon_max = 2;
        var cs = new CardSkill();
        cs.CreatePassiveSkill(info.UserPlayer.GetCard(0), addOn, info.UserPlayer);
        var eff = new SK_Eff_IncAtk();
        bool added = false;

        eff.AddIncCardSkillEffect(ref added, cs, target, addOn, eSKEFFECT.SK_Eff_IncAtk, 10f, 1);
        eff.AddIncCardSkillEffect(ref added, cs, target, addOn, eSKEFFECT.SK_Eff_IncAtk, 10f, 1);
        Assert.True(added);
        eff.AddIncCardSkillEffect(ref added, cs, target, addOn, eSKEFFECT.SK_Eff_IncAtk, 10f, 1);
        Assert.False(added);
        Assert.Equal(20f, target.ListSKEffect.Single(e => e.eSkillEffect == eSKEFFECT.SK_Eff_IncAtk).EffectValue);

        // A passive (not add-on) decrease already on the card is kept when the new one is weaker.
        Skill passive = db.GetSkill(201);
        passive.Sk_skill_addon = 0;
        var dec = new SK_Eff_DecAtk();
        dec.AddDecCardSkillEffect(ref added, cs, target, passive, eSKEFFECT.SK_Eff_DecAtk, -8f, 1);
        dec.AddDecCardSkillEffect(ref added, cs, target, passive, eSKEFFECT.SK_Eff_DecAtk, -3f, 1);
        Assert.False(added);
        Assert.Equal(-8f, target.ListSKEffect.Single(e => e.eSkillEffect == eSKEFFECT.SK_Eff_DecAtk).EffectValue);
    }

    [Fact]
    public void TargetsAreTheOwnersOrTheOtherSide()
    {
        DBManager db = LoadTables();
        BattleInfo info = TwoSides();
        var cs = new CardSkill();
        cs.CreatePassiveSkill(info.UserPlayer.GetCard(0), db.GetSkill(201), info.UserPlayer);
        var mine = new System.Collections.Generic.List<Card>();
        var theirs = new System.Collections.Generic.List<Card>();

        new SK_Tar_MyTeam().GetTargetList(cs, ref mine);
        new SK_Tar_YourTeam().GetTargetList(cs, ref theirs);

        Assert.NotEmpty(mine);
        Assert.NotEmpty(theirs);
        Assert.All(mine, c => Assert.Contains(c, info.UserPlayer.m_CardList.Cast<Card>()));
        Assert.All(theirs, c => Assert.Contains(c, info.RivalPlayer.m_CardList.Cast<Card>()));
    }

    [Fact]
    public void ACharacterIsImmuneToItsListedWeathersOnlyAndEachWeatherHasItsOwnSkill()
    {
        DBManager db = LoadTables();
        Character ch = db.GetCharacter(10101);
        ch.Ch_Weather_immunes.Clear();
        ch.Ch_Weather_immunes.Add((int)eWEATHER.RAIN);

        Assert.True(MatchManager.Instance.IsWeatherImmunity(ch, eWEATHER.RAIN));
        Assert.False(MatchManager.Instance.IsWeatherImmunity(ch, eWEATHER.HOT));
        Assert.False(MatchManager.Instance.IsWeatherImmunity(ch, eWEATHER.NONE));
        Assert.NotEqual(MatchManager.Instance.GetWeatherSkillId(eWEATHER.RAIN), MatchManager.Instance.GetWeatherSkillId(eWEATHER.HOT));
    }

    /// <summary>Puts a flat skill effect on the card, as an effect class does (AddIncCardSkillEffect).</summary>
    static void Effect(BattleInfo info, Card card, eSKEFFECT kind, float value)
    {
        var cs = new CardSkill();
        cs.CreatePassiveSkill(card, DBManager.Instance.GetSkill(101), info.UserPlayer);
        bool added = false;
        new SK_Eff_IncDef().AddIncCardSkillEffect(ref added, cs, card, DBManager.Instance.GetSkill(101), kind, value, 1);
    }

    [Fact]
    public void DefenceCutsTheAttackDamageAndOnlyABetterCounterChanceCounters()
    {
        LoadTables();
        BattleInfo info = TwoSides();
        var play = new GameObject("BattlePlayManager").AddComponent<BattlePlayManager>();
        Card attacker = info.UserPlayer.GetCard(0), target = info.RivalPlayer.GetCard(0);

        // DEF 0: the hit is 70% of the attack; DEF 700 takes 45% off first (90% * 700 / 1400).
        Effect(info, target, eSKEFFECT.SK_Eff_DecDef, -target.DEF);
        Assert.Equal(700, play.GetDamageByAttack(attacker, 1000, target));
        Effect(info, target, eSKEFFECT.SK_Eff_IncDef, 700);
        Assert.Equal(385, play.GetDamageByAttack(attacker, 1000, target));

        var a = new GameObject("a").AddComponent<BattleCard>();
        var t = new GameObject("t").AddComponent<BattleCard>();
        a.m_CardInfo = attacker;
        t.m_CardInfo = target;
        // A target with the better chance counters (half the time at most); never on a shot, never
        // when its chance is not above the attacker's.
        Effect(info, target, eSKEFFECT.SK_Eff_IncRateCounterChance, 100f);
        Assert.True(target.CounterChance > attacker.CounterChance);
        Assert.Contains(true, Enumerable.Range(0, 60).Select(_ => { play.SetCounter(a, t); return play.CounterAttack; }));
        play.SetCounter(a, t, bShoot: true);
        Assert.False(play.CounterAttack);
        Effect(info, target, eSKEFFECT.SK_Eff_DecRateCounterChance, -200f);
        Assert.DoesNotContain(true, Enumerable.Range(0, 60).Select(_ => { play.SetCounter(a, t); return play.CounterAttack; }));
    }

    [Fact]
    public void TheClockRunsAGameMinuteEveryFiveTicksAndTheActionOrderPutsTheLinePushAndKeepersFirst()
    {
        LoadTables();
        BattleInfo info = TwoSides();
        info.SetMatchData(eCONTENT.NORMAL, eCHAPTER.NORMAL, DBManager.Instance.GetGameChapter(1001), DBManager.Instance.GetGameMatch(10101), eWEATHER.NONE, "");
        new GameObject("CommandPanelManager").AddComponent<CommandPanelManager>();
        var play = new GameObject("BattlePlayManager").AddComponent<BattlePlayManager>();
        play.Initialize();
        play.BattleEndTime = 45;
        int spirits = info.UserPlayer.BattleSpirits;

        // A tick each 0.025 s of game time (time boost 3: 5 ticks a game minute); the fight state
        // ends the match once Round reaches BattleEndTime.
        play.SetRoundTick(true);
        Assert.True(Engine.Run(100000, () => play.Round >= play.BattleEndTime));
        Assert.Equal(45 * 5, info.UserPlayer.BattleSpirits - spirits);

        var order = new GameObject("CardPanelManager").AddComponent<CardPanelManager>();
        Card keeper = info.RivalPlayer.GetCard(10), fast = info.UserPlayer.GetCard(1), pusher = info.UserPlayer.GetCard(2);
        pusher.m_Status |= CARDSTATUS.LINEPUSH;   // as CardPanelManager marks the card that pushed the line
        var cards = new System.Collections.Generic.List<Card> { fast, keeper, pusher };
        cards.Sort(order.SortActionOrderList);
        Assert.Equal(new[] { pusher, keeper, fast }, cards);
    }

    [Fact]
    public void TheFormationPutsEachLineInPlaceAndTheKeeperLast()
    {
        LoadTables();
        BattleInfo info = TwoSides();
        User user = info.UserPlayer;

        Assert.Equal(3, user.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_FW));
        Assert.Equal(4, user.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_DF));
        Assert.Same(user.GetCard(10), user.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK));
        Assert.Same(user.GetCard(4), user.GetFormationCard(eBATTLEPLAY_POSITION.POS_MF, 1));
        Assert.Equal(eBATTLEPLAY_POSITION.POS_MF, user.m_CurrentPosition);
    }
}
