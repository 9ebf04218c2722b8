using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>Puts one bundle a table where the game keeps its downloads: the shipped
    /// Resources/DB/<Table>.xml in a zip, encrypted as the game's downloaded assets are.</summary>
    static void PutTableBundles()
    {
        // CreateDirectory does nothing when the folder is already there, so every test may call
        // this again.
        Directory.CreateDirectory(Application.persistentDataPath);
        foreach (string file in Directory.GetFiles(Path.Combine(Resources.Folder, "DB"), "*.xml"))
        {
            var zip = new MemoryStream();
            // The archive has to be disposed before zip.ToArray(), since its directory is written
            // on dispose. The true keeps the MemoryStream open for that read.
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (Stream entry = archive.CreateEntry(Path.GetFileName(file)).Open())
                entry.Write(File.ReadAllBytes(file));
            // Each bundle is named after its table without the extension, so DB/Rank.xml lands as
            // Rank.
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, Path.GetFileNameWithoutExtension(file)),
                Cipher.Instance.EncrpytAsset(zip.ToArray()));
        }
    }

    /// <summary>
    /// Reads the shipped tables straight from Resources, with no bundles. The callback must have
    /// run by the time AllLoadResourceXml returns, because ended is checked right after.
    /// </summary>
    static DBManager LoadFromResources()
    {
        Engine.Reset();
        DBManager db = DBManager.Instance;
        bool ended = false;
        db.AllLoadResourceXml(() => ended = true);
        Assert.True(ended);
        return db;
    }

    [Fact]
    public void LoadAllXmlFillsEveryTableFromTheBundlesAndMergesTheKinds()
    {
        Engine.Reset();
        PutTableBundles();
        DBManager db = DBManager.Instance;
        bool ended = false;
        db.LoadAllXml(() => ended = true);

        // Loading the bundles takes frames: the end callback gets up to 600 engine frames.
        Assert.True(Engine.Run(600, () => ended));
        // A rate of 1 means every table has been counted as read.
        Assert.Equal(1f, db.GetRateLoadXml());
        // The merge: every kind of match answers through GetGameMatch, the special and challenge
        // chapters through their own dictionaries, the story texts through GetText.
        foreach (int id in new[] { 10101, 2101, 3101, 4101, 5101 })
            Assert.NotNull(db.GetGameMatch(id));
        Assert.NotNull(db.GetGameChapter(2001, eCONTENT.SPECIAL, false));
        // The bool picks the challenge set: chapter 3001 is filed under NORMAL with true, not as a
        // special chapter.
        Assert.NotNull(db.GetGameChapter(3001, eCONTENT.NORMAL, true));
        Assert.Equal(2, db.MaxCMatchCount);
        Assert.Equal("Kickoff at dawn.", db.GetText("story_1_1"));
        // The evolution link points at the same Item object the table holds, not at a copy.
        Assert.Same(db.GetItem(3), db.GetItem(2).EvolUniqueItem);
        Assert.Equal(3, db.GetGachaTable(eGachaTable.GERCs, 2, true).Count);
        // Special missions are keyed by their own id (SMission hides Mission.mission_id).
        Assert.Equal(12, db.GetSMission(12).mission_id);
        // A match's team resolves to characters whose skills name condition/effect/target classes.
        Match match = db.GetGameMatch(10101);
        foreach (int cardId in new[] { match.match_player_f1, match.match_player_m1, match.match_player_d1, match.match_player_g })
        {
            Skill skill = db.GetSkill(db.GetCharacter(cardId).Skill_Main_ID);
            // Enum member names must match class names in the game's assembly. Renaming either
            // side breaks this lookup by name.
            Assert.NotNull(typeof(DBManager).Assembly.GetType(((eSKEFFECT)skill.Sk_Effect1).ToString()));
            Assert.NotNull(typeof(DBManager).Assembly.GetType(((eSKTARGET)skill.Sk_Target_Section).ToString()));
        }
    }

    [Fact]
    public void StoryScenariosLoadAsTreesForTheChosenHero()
    {
        Engine.Reset();
        PutTableBundles();
        DBManager db = DBManager.Instance;
        db.LoadScenarioXml(eDEFAULTCARD.MAN);

        // Scenarios also load over frames, so both matches are awaited before either is read.
        Assert.True(Engine.Run(60, () => db.GetScenarioMatch(10101) != null && db.GetScenarioMatch(10102) != null));
        List<Scene> scenes = db.GetScenarioMatch(10101).Scene;
        Assert.Equal(2, scenes.Count);
        Assert.Equal("match_na_1001", scenes[0].Title.ID2);
        // Cards keep the order they have in the scene's XML.
        Assert.Equal(new[] { 10301, 10601 }, scenes[1].SceneCard.ConvertAll(c => c.ID));
        Assert.Equal(10101, db.GetScenarioMatch(10102).Scene[0].SceneCard[0].ID);
    }

    [Fact]
    public void UpdateScenePreloadsItsTextsAndHeroines()
    {
        Engine.Reset();
        DBManager db = DBManager.Instance;
        // Nothing is put in the downloads here. The update scene's tables come from the shipped
        // files and are ready on return.
        db.LoadUpdateSceneXml();

        Assert.Equal("Reading data...", db.GetText("ui_updatesys_read"));
        // An unknown id comes back as the id itself, not as null or empty.
        Assert.Equal("ui_unknown_id", db.GetText("ui_unknown_id"));
        Assert.Equal(2, db.GetUpdateHeroinIndex(3).hI_ID);
    }

    [Fact]
    public void ProhibitedWordsAreFoundAndMaskedWhateverTheirCase()
    {
        DBManager db = LoadFromResources();

        // With no flag, a listed word is found inside a longer text and in any case.
        Assert.True(db.IsProhibited("a BadWord here"));
        // Title and contents have their own lists: "spam" is barred only in contents.
        Assert.False(db.IsProhibited("spam", title: true));
        Assert.True(db.IsProhibited("spam", contents: true));
        Assert.False(db.IsProhibited("admin", contents: true));
        // Every hit becomes three asterisks whatever its length, so the seven-letter BADWORD turns
        // into ***.
        Assert.Equal("*** and ***, ok", db.RemoveProhibited("BADWORD and badword, ok"));
    }

    [Fact]
    public void TotalExpSumsTheRanksBelowAndAMissingRankCountsTheOneBefore()
    {
        DBManager db = LoadFromResources();

        // The total for rank n sums the required exp of ranks 1 to n-1, so rank 1 gives 0.
        Assert.Equal(0, db.GetTotalReqExp(1));
        Assert.Equal(450, db.GetTotalReqExp(4));
        // Ranks 1-10 are in the table: rank 11 reads rank 10 again.
        Assert.Equal(9550, db.GetTotalReqExp(12));
    }

    [Fact]
    public void ChapterDicAnswersStoryChallengeAndSpaceOnly()
    {
        DBManager db = LoadFromResources();

        Assert.Equal(new[] { 1001, 1002, 1000 }, db.GetChapterDic(eCONTENT.NORMAL, false).Keys);   // 1000: the tutorial's event chapter
        Assert.Equal(new[] { 3001 }, db.GetChapterDic(eCONTENT.NORMAL, true).Keys);
        Assert.Equal(new[] { 2001 }, db.GetChapterDic(eCONTENT.SPECIAL).Keys);
        // A content with no chapters gives null, not an empty dictionary.
        Assert.Null(db.GetChapterDic(eCONTENT.COLOSSEUM, false));
        // This is two, though GetChapterDic holds three keys: the event chapter 1000 is not
        // counted.
        Assert.Equal(2, db.GetGameChapterCount(eCONTENT.NORMAL, false));
    }

    [Fact]
    public void AMalformedRowAbortsItsTableAndADuplicateKeyKeepsTheFirst()
    {
        Engine.Reset();
        DBManager db = DBManager.Instance;
        var ranks = new Dictionary<int, Rank>();
        TextAsset bad = AssetBundle.CreateFromMemory(Encoding.UTF8.GetBytes(
            "<Ranks>\n<Rank Pl_Rank=\"1\" Pl_Req_Exp=\"100\" />\n<Rank Pl_Rank=\"2\" Pl_Req_Exp=\"lots\" />\n</Ranks>")).assetBundle.mainAsset as TextAsset;
        TextAsset twice = AssetBundle.CreateFromMemory(Encoding.UTF8.GetBytes(
            "<Ranks>\n<Rank Pl_Rank=\"1\" Pl_Req_Exp=\"100\" />\n<Rank Pl_Rank=\"1\" Pl_Req_Exp=\"999\" Unknown=\"x\" />\n</Ranks>")).assetBundle.mainAsset as TextAsset;

        // The second row's "lots" is not a number. The load throws, and as the next line checks,
        // even the good first row is not kept.
        Assert.ThrowsAny<Exception>(() => db.LoadResourceXml<Rank, int>(bad, ranks));
        Assert.Empty(ranks);
        // The repeated Pl_Rank 1 keeps the first row (100, not 999), and the unknown attribute is
        // ignored.
        db.LoadResourceXml<Rank, int>(twice, ranks);
        Assert.Equal(100, Assert.Single(ranks).Value.Pl_Req_Exp);
    }
}
