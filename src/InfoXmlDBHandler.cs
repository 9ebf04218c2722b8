/*
 * Parses XML into a flat list of T. Each element whose name equals T's simple type name becomes a
 * new T built by the parameterless constructor, and its attributes are handed to
 * DefaultHandler.SetAttributes. All other elements are ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class InfoXmlDBHandler<T>
		: SmallXmlParser.IContentHandler
		where T : new() {

	private List<T> m_DataList;
	public List<T> DataList {
		get {
			return m_DataList;
		}
	}
	
	private Type m_DataType;
	private ConstructorInfo m_Constructor;
	private Dictionary<string, PropertyInfo> m_PropXml = new Dictionary<string, PropertyInfo>();

	public InfoXmlDBHandler() {
		m_DataList = new List<T>();
		m_DataType = typeof(T);
		
		m_Constructor = m_DataType.GetConstructor(new Type[]{});
	}
		
	public void OnStartParsing(SmallXmlParser parser) {
		
		// The property map is filled here, so OnStartParsing must run before any element arrives.
		// A second parse with the same handler throws on the duplicate keys.
		PropertyInfo[] properties = m_DataType.GetProperties();
		foreach (PropertyInfo p in properties) {
			m_PropXml.Add(p.Name, p);
		}
	}
	
	public void OnEndParsing(SmallXmlParser parser) {

	}

	public void OnStartElement(string name, SmallXmlParser.IAttrList attrs) {

		// Name is the simple type name, so a T inside a namespace still matches.
		if (name.Equals(m_DataType.Name)) {
		
			T instance = (T)m_Constructor.Invoke(new Type[]{});		
			DefaultHandler.SetAttributes(instance, attrs, m_PropXml);
			m_DataList.Add(instance);
		
		}								
	}

	public void OnEndElement(string name) {
		
	}
	
	public void OnChars (string s) {
	}
	
	public void OnIgnorableWhitespace (string s) {
	}
	
	public void OnProcessingInstruction (string name, string text) {
	}
	
}
