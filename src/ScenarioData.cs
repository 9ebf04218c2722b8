/*
 * Scenario data forms a tree: a Scenario maps int keys to ScenarioMatch entries, each match holds
 * a list of Scene objects, and each scene groups its title, background, cards, additions, captions
 * and music.
 */
using UnityEngine;
using System.Collections.Generic;

public class TagHeadDictionary
{
	/// <summary>
	/// The base returns null; Scenario overrides it to expose its own match dictionary.
	/// </summary>
	public virtual Dictionary<int, ScenarioMatch> HeadDataDictionary{ get{ return null;}}
}

public class TagHeadList
{
	/// <summary>
	/// The base returns null unless a subclass overrides it.
	/// </summary>
	public virtual List<ScenarioMatch> HeadDataList{ get{ return null;}}
}

public class Scenario : TagHeadDictionary, NestedTag
{
	public string ID { get; set; }
	public int Type{ get; set; }
	
	public Dictionary<int, ScenarioMatch> ScenarioMatch{ get; set; }
	/// <summary>
	/// Returns the same dictionary instance as ScenarioMatch, so it is null until ScenarioMatch is
	/// assigned.
	/// </summary>
	public override Dictionary<int, ScenarioMatch> HeadDataDictionary{ get{ return ScenarioMatch;} }
}

public class ScenarioMatch : IData<int>, NestedTag
{
	public int ID{ get; set;}
	public  int EventTime{ get; set;}
	public List<Scene> Scene{ get; set;}

	public int Key { get { return ID; } }
}

public class Scene : NestedTag
{
    /// <summary>
    /// Order is stored as given; nothing here sorts scenes by it.
    /// </summary>
    public int Order{get;set;}
    public int EffScreen { get; set; }
	public Title Title{get;set;}
	public Background Background{get;set;}
	public List<SceneCard> SceneCard{get;set;}
	public List<Addition> Addition{get;set;}
	public List<Caption> Caption{get;set;}
	public BGM BGM{get;set;}
}

public class Background
{
	public string TextureName{get;set;}
	public int Type{get;set;}
}

public class Addition
{
	public string TextureName{get;set;}
	public int Position{get;set;}
	public int Fx{get;set;}
}

public class Title
{
	public string ID1{get;set;}
	public string ID2{get;set;}
}

public class Caption
{
	public string TextID{get;set;}
	public int CardID{get;set;}
}

public class BGM
{
	public string File{get;set;}
	public int Fx{get;set;}
}

/// <summary>
/// TextStory adds nothing to Text; TextStorys wraps a list of them.
/// </summary>
public class TextStory : Text
{
}

public class TextStorys : IDataList<TextStory, int>
{
	public List<TextStory> DataList { get; set; }
}
