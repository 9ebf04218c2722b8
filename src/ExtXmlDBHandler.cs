/*
 * Builds an object tree from XML by reflection. Each element name is resolved to a type, and an
 * instance is made with that type's parameterless constructor. The element's attributes are then
 * handed to DefaultHandler.SetAttributes. Built instances wait in lists keyed by element name, and
 * NestedTag instances sit on a stack while their element is open. When a NestedTag closes, it
 * takes the waiting lists whose names match its own property names, and the outermost one becomes
 * Data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class ExtXmlDBHandler : SmallXmlParser.IContentHandler {
	
	/// <summary>
	/// Set only when the outermost NestedTag closes, so it stays null until the whole tree has been
	/// parsed.
	/// </summary>
	private NestedTag m_Data;
	public NestedTag Data {
		get {
			return m_Data;
		}
	}
	
	private Dictionary<string, Type> m_DataTypes;
	private Dictionary<Type, Dictionary<string, PropertyInfo>> m_PropXml = 
		new Dictionary<Type, Dictionary<string, PropertyInfo>>();
	private Dictionary<Type, ConstructorInfo> m_Constructor;
	
	/// <summary>
	/// Holds the NestedTag elements that are still open, with the innermost on top.
	/// </summary>
	private Stack<NestedTag> m_NestedTags = new Stack<NestedTag>();
	/// <summary>
	/// Buffers every built instance under its element name until an enclosing NestedTag claims the
	/// list.
	/// </summary>
	private Dictionary<string, List<object>> m_NestPropList = new Dictionary<string, List<object>>();
	
	public ExtXmlDBHandler() {
		m_DataTypes = new Dictionary<string, Type>();
		m_Constructor = new Dictionary<Type, ConstructorInfo>();
	}
	
	/// <summary>
	/// Caches a type under its simple name, along with its public properties by name and its
	/// parameterless constructor. It runs once for each new element name.
	/// </summary>
	private void AddProperties(Type t) {
		
		m_DataTypes.Add(t.Name, t);
		
		PropertyInfo[] properties = t.GetProperties();
		Dictionary<string, PropertyInfo> propDict = new Dictionary<string, PropertyInfo>();
		foreach (PropertyInfo p in properties) {
			propDict.Add(p.Name, p);
		}
		m_PropXml.Add(t, propDict);		
		
		m_Constructor.Add(t, t.GetConstructor(new Type[]{}));
	}
		
	public void OnStartParsing(SmallXmlParser parser) {
		
	}
	
	public void OnEndParsing(SmallXmlParser parser) {

	}

	public void OnStartElement(string name, SmallXmlParser.IAttrList attrs) {
		
		Type dataType;
		if(!m_DataTypes.ContainsKey(name)) {
			// Element names must be type names that Type.GetType can resolve, or AddProperties
			// fails on the null type.
			dataType = Type.GetType(name);
			AddProperties(dataType);
		}else {
			dataType = m_DataTypes[name];
		}
		
		object instance = m_Constructor[dataType].Invoke(new Type[]{});
		
		DefaultHandler.SetAttributes(instance, attrs, m_PropXml[dataType]);
		if(!m_NestPropList.ContainsKey(name)) {
			m_NestPropList.Add(name, new List<object>());
		}
		m_NestPropList[name].Add(instance);
			
		// Only NestedTag instances are pushed, so only they collect children when their element
		// closes.
		if(instance is NestedTag) {
			m_NestedTags.Push((NestedTag)instance);
		}
	}
	
	public void OnEndElement(string name) {
		
		// The root element must produce a NestedTag, because Peek throws on an empty stack.
		if(name == m_NestedTags.Peek().GetType().Name) {
			
			NestedTag topTag = m_NestedTags.Pop();
			Dictionary<string, PropertyInfo> propXml = m_PropXml[topTag.GetType()];
			
			// A buffered list is claimed by the property with the same name as its elements. For
			// example, three Player elements fill a List<Player> property named Player.
			foreach(string propName in propXml.Keys) {
				
				if(!m_NestPropList.ContainsKey(propName)) {
					continue;
				}
				
				Type propType = propXml[propName].PropertyType;
				List<object> propList = m_NestPropList[propName];

				// A non-generic property takes only the first buffered item.
				if(!propType.IsGenericType) {
					propXml[propName].SetValue(topTag, propList[0], null);						
				}else {
					
					object genInstance = propType.GetConstructor(new Type[]{}).Invoke(new Type[]{});
					
					if(propType.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
						// Dictionary entries are keyed by each item's Key property value.
						PropertyInfo keyProp = propList[0].GetType().GetProperty("Key");
						MethodInfo addMethod = propType.GetMethod("Add");
						foreach(object o in propList) {
							addMethod.Invoke(genInstance, new object[]{keyProp.GetValue(o, null), o});	
						}
					}else {
						MethodInfo addMethod = propType.GetMethod("Add");
						foreach(object o in propList) {
							addMethod.Invoke(genInstance, new object[]{o});	
						}
					}
					propXml[propName].SetValue(topTag, genInstance, null);
					
				}
				
				// Removing the claimed list lets the next parent of the same kind start with a
				// fresh one.
				m_NestPropList.Remove(propName);								
			}								
			
			if(m_NestedTags.Count == 0) {
				m_Data = topTag;					
			}
		}
	}

	public void OnChars (string s) {
	}
	
	public void OnIgnorableWhitespace (string s) {
	}
	
	public void OnProcessingInstruction (string name, string text) {
	}
	
}
