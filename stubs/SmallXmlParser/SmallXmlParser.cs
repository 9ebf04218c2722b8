// Stand-in for Mono's SmallXmlParser (Mono.Xml), the small SAX-style XML reader the game's tables are
// read with. It hands on to System.Xml: an XmlReader reads the text and each node is passed to the
// handler's callbacks in document order. An empty element (<a/>) gives OnStartElement then OnEndElement.
// Comments, the XML declaration and the DOCTYPE give no callback. Malformed XML throws XmlException.
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class SmallXmlParser
{
    public interface IContentHandler
    {
        void OnStartParsing(SmallXmlParser parser);
        void OnEndParsing(SmallXmlParser parser);
        void OnStartElement(string name, IAttrList attrs);
        void OnEndElement(string name);
        void OnProcessingInstruction(string name, string text);
        void OnChars(string text);
        void OnIgnorableWhitespace(string text);
    }

    public interface IAttrList
    {
        string[] Names { get; }
        string GetName(int i);
        string GetValue(int i);
    }

    class AttrList : IAttrList
    {
        readonly List<string> m_Names = new List<string>();
        readonly List<string> m_Values = new List<string>();
        public void Add(string name, string value) { m_Names.Add(name); m_Values.Add(value); }
        public string[] Names { get { return m_Names.ToArray(); } }
        public string GetName(int i) { return m_Names[i]; }
        public string GetValue(int i) { return m_Values[i]; }
    }

    public void Parse(TextReader input, IContentHandler handler)
    {
        var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, IgnoreComments = true };
        using (XmlReader reader = XmlReader.Create(input, settings))
        {
            handler.OnStartParsing(this);
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string name = reader.Name;
                        bool empty = reader.IsEmptyElement;
                        var attrs = new AttrList();
                        while (reader.MoveToNextAttribute()) attrs.Add(reader.Name, reader.Value);
                        reader.MoveToElement();
                        handler.OnStartElement(name, attrs);
                        if (empty) handler.OnEndElement(name);
                        break;
                    case XmlNodeType.EndElement:
                        handler.OnEndElement(reader.Name);
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                        handler.OnChars(reader.Value);
                        break;
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        handler.OnIgnorableWhitespace(reader.Value);
                        break;
                    case XmlNodeType.ProcessingInstruction:
                        handler.OnProcessingInstruction(reader.Name, reader.Value);
                        break;
                }
            }
            handler.OnEndParsing(this);
        }
    }
}
