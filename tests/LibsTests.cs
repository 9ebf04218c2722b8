using System.IO;
using System.IO.Compression;
using System.Text;
using pumpkin.swf;
using UnityEngine;
using Xunit;

/// <summary>
/// The outside libraries' stand-ins, through the project's own classes that use them: the XML table
/// handlers (SmallXmlParser), Util.UnZip (SharpZipLib) and the battle's SWF clips (uniSWF).
/// </summary>
public class LibsTests
{
    static StringReader Xml(string text) { return new StringReader(text); }

    [Fact]
    public void XmlTableIsReadIntoRowsByTheProjectHandler()
    {
        Engine.Reset();
        var handler = new XmlDBHandler<Prohibit, string>();
        // Only Prohibit elements become rows. Other is skipped, and the unknown attribute is
        // ignored rather than failing its row.
        new SmallXmlParser().Parse(Xml("<?xml version=\"1.0\"?>\n<Prohibits>\n  <Prohibit Prohibit_ID=\"3\" Prohibit_Word=\"foo\" Prohibit_sort=\"2\"/>\n  <Other Prohibit_ID=\"9\"/>\n  <Prohibit Prohibit_ID=\"4\" Prohibit_Word=\"bar\" Unknown=\"x\"></Prohibit>\n</Prohibits>"), handler);

        Assert.Equal(2, handler.DataList.Count);
        // For Prohibit the key is the word, not its id.
        Assert.Equal("foo", handler.DataList[0].Key);
        Assert.Equal(3, handler.DataList[0].Prohibit_ID);
        Assert.Equal(2, handler.DataList[0].Prohibit_sort);
        Assert.Equal(4, handler.DataList[1].Prohibit_ID);
    }

    [Fact]
    public void NestedXmlTreeIsBuiltFromStartAndEndElements()
    {
        Engine.Reset();
        var handler = new ExtXmlDBHandler();
        new SmallXmlParser().Parse(Xml(
            "<Scenario ID=\"s1\" Type=\"2\">" +
            "<ScenarioMatch ID=\"5\" EventTime=\"1\"><Scene Order=\"1\"><Background TextureName=\"bg1\" Type=\"0\"/></Scene><Scene Order=\"2\"/></ScenarioMatch>" +
            "<ScenarioMatch ID=\"6\" EventTime=\"2\"/>" +
            "</Scenario>"), handler);

        var scenario = Assert.IsType<Scenario>(handler.Data);
        // Matches are keyed by their ID.
        Assert.Equal(new[] { 5, 6 }, scenario.ScenarioMatch.Keys);
        Assert.Equal(2, scenario.ScenarioMatch[5].Scene.Count);
        Assert.Equal("bg1", scenario.ScenarioMatch[5].Scene[0].Background.TextureName);
        // A match with no Scene child leaves Scene null, not an empty list, so readers must check.
        Assert.Null(scenario.ScenarioMatch[6].Scene);
    }

    [Fact]
    public void MalformedXmlStopsTheTableLoad()
    {
        Engine.Reset();
        var handler = new XmlDBHandler<Prohibit, string>();
        Assert.ThrowsAny<System.Xml.XmlException>(() => new SmallXmlParser().Parse(Xml("<Prohibits><Prohibit Prohibit_ID=\"1\"></Prohibits>"), handler));
    }

    [Fact]
    public void ZipIsUnpackedIntoTheFolderButNotOutsideIt()
    {
        Engine.Reset();
        // The folder is unique to this run, so files from another run cannot touch the escape.txt
        // check.
        string dir = Path.Combine(Path.GetTempPath(), "libs_unzip_" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string zipPath = Path.Combine(dir, "patch.zip");
        using (ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
        {
            // "../escape.txt" points above the output folder. UnZip must leave it unwritten, which
            // the check on dir below proves.
            foreach (string name in new[] { "bundle/a.txt", "../escape.txt" })
                using (var w = new StreamWriter(zip.CreateEntry(name).Open(), Encoding.UTF8))
                    w.Write("content of " + name);
        }
        string outDir = Path.Combine(dir, "out") + Path.DirectorySeparatorChar;

        Util.UnZip(zipPath, outDir);

        Assert.Equal("content of bundle/a.txt", File.ReadAllText(Path.Combine(outDir, "bundle", "a.txt")));
        Assert.False(File.Exists(Path.Combine(dir, "escape.txt")));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void RankUpClipShowsTheHomeLevelWhenItReachesItsNumberFrame()
    {
        Engine.Reset();
        // The level is set before the clip exists and shows later as "17".
        SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv = 17;
        var label = new GameObject("rank").AddComponent<UILabel>();
        var clip = new GameObject("mc_rankup");
        var rankup = clip.AddComponent<CBattleMCRankup>();
        rankup.m_LabelRank = label;
        label.gameObject.SetActive(false);

        Engine.Frame();
        // One frame in, the clip has not yet reached its number frame, so the label stays hidden.
        Assert.False(label.gameObject.activeSelf);
        Assert.True(Engine.Run(100, () => label.gameObject.activeSelf));
        Assert.Equal("17", label.text);
        // root is the clip of the MovieClipBehaviour on the same object.
        Assert.Same(clip.GetComponent<MovieClipBehaviour>().movieClip, rankup.root);
    }
    [Fact]
    public void AttackEffectClipHidesItsHostAtItsLastFrame()
    {
        Engine.Reset();
        // With the user's player attacking, the left side attacks and the right side defends.
        new GameObject("play").AddComponent<BattlePlayManager>().Attacker = Singleton<BattleInfo>.Instance.UserPlayer;
        var effect = new GameObject("effect").AddComponent<CBattleMCEffect>();
        effect.m_MC_Left_Attack = new GameObject("left_attack").AddComponent<MovieClipBehaviour>();
        effect.m_MC_Left_Defense = new GameObject("left_defense").AddComponent<MovieClipBehaviour>();
        effect.m_MC_Right_Attack = new GameObject("right_attack").AddComponent<MovieClipBehaviour>();
        effect.m_MC_Right_Defense = new GameObject("right_defense").AddComponent<MovieClipBehaviour>();

        effect.Play();
        Assert.True(effect.m_MC_Left_Attack.gameObject.activeSelf);
        // The other side's attack clip is not shown at all.
        Assert.False(effect.m_MC_Right_Attack.gameObject.activeSelf);

        // Only the attack clip hides its host at its last frame. The defense host is still active
        // afterwards.
        Assert.True(Engine.Run(100, () => !effect.m_MC_Left_Attack.gameObject.activeSelf));
        Assert.True(effect.m_MC_Right_Defense.gameObject.activeSelf);
    }
}
