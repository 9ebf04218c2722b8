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
        new SmallXmlParser().Parse(Xml("<?xml version=\"1.0\"?>\n<Prohibits>\n  <Prohibit Prohibit_ID=\"3\" Prohibit_Word=\"foo\" Prohibit_sort=\"2\"/>\n  <Other Prohibit_ID=\"9\"/>\n  <Prohibit Prohibit_ID=\"4\" Prohibit_Word=\"bar\" Unknown=\"x\"></Prohibit>\n</Prohibits>"), handler);

        Assert.Equal(2, handler.DataList.Count);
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
        Assert.Equal(new[] { 5, 6 }, scenario.ScenarioMatch.Keys);
        Assert.Equal(2, scenario.ScenarioMatch[5].Scene.Count);
        Assert.Equal("bg1", scenario.ScenarioMatch[5].Scene[0].Background.TextureName);
        Assert.Null(scenario.ScenarioMatch[6].Scene);
    }

    [Fact]
    public void MalformedXmlStopsTheTableLoad()
    {
        Engine.Reset();
        var handler = new XmlDBHandler<Prohibit, string>();
        Assert.ThrowsAny<System.Xml.XmlException>(() => new SmallXmlParser().Parse(Xml("<Prohibits><Prohibit Prohibit_ID=\"1\"></Prohibits>"), handler));
    }
}
