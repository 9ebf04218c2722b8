/*
 * Loads XML rows into a List<T> of keyed records. Elements named exactly T's full type name become
 * T instances through the parameterless constructor and DefaultHandler.SetAttributes; all other
 * elements are skipped. The handler also serves as IDataList, so DataList is read once parsing
 * ends. A row that fails is logged with its position and the last good Key, and the exception is
 * then rethrown, which stops the load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class XmlDBHandler<T, K>
		: IDataList<T, K>, SmallXmlParser.IContentHandler
		where T : IData<K> {

	private List<T> m_DataList;
	public List<T> DataList {
		get {
			return m_DataList;
		}
	}
	
	private Type m_DataType;
	private ConstructorInfo m_Constructor;
	private Dictionary<string, PropertyInfo> m_PropXml = new Dictionary<string, PropertyInfo>();

	public XmlDBHandler() {
		m_DataList = new List<T>();
		// This is typeof(T), taken from the list's generic argument.
		m_DataType = m_DataList.GetType().GetGenericArguments()[0];
		
		m_Constructor = m_DataType.GetConstructor(new Type[]{});
		
		// Presets capacity for the largest tables so the list does not grow repeatedly. ToString
		// returns the full name, so these checks match only types in the global namespace.
		if(m_DataType.ToString().Equals("Skill") || m_DataType.ToString().Equals("Character")){
			m_DataList.Capacity = 3000;			
		}else if(m_DataType.ToString().Equals("Text")){
			m_DataList.Capacity = 20000;			
		}
	}
		
	public void OnStartParsing(SmallXmlParser parser) {
		
		PropertyInfo[] properties = m_DataType.GetProperties();
		foreach (PropertyInfo p in properties) {
			m_PropXml.Add(p.Name, p);
		}
	}
	
	public void OnEndParsing(SmallXmlParser parser) {

	}

	public void OnStartElement(string name, SmallXmlParser.IAttrList attrs) {

		// The full name must match the element, so a T inside a namespace needs its namespace in
		// the element name.
		if (name.Equals(m_DataType.ToString())) {
			try
			{
				T instance = (T)m_Constructor.Invoke(new Type[] { });
				DefaultHandler.SetAttributes(instance, attrs, m_PropXml);
				m_DataList.Add(instance);
			}
			catch (Exception e)
			{
				Debug.LogError(string.Format("{0} xml error line:{1}, msg:{2} ", m_DataType.ToString(), m_DataList.Count + 3, e.Message));
				if (m_DataList.Count > 0)
				{
					Debug.LogError(string.Format("{0} xml last success Key:{1}  ", m_DataType.ToString(), m_DataList[m_DataList.Count - 1].Key));
				}
				throw e;
			}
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
