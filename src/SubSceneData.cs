using UnityEngine;

/// <summary>
/// サブシーンの定義データ
/// </summary>
public class SubSceneData
{
	/// <summary>
	/// Defines one sub-scene: id, name, component type, and whether it loads asynchronously; false
	/// by default.
	/// </summary>
	public SubSceneData( eSUBSCENE subScene, string name, System.Type subSceneType, bool isAsync = false )
	{
		eSubScene		= subScene;
		Name			= name;
		SubSceneType	= subSceneType;
		IsAsync			= isAsync;
	}

	/// <summary>
	/// eSUBSCENEID。
	/// </summary>
	public eSUBSCENE	eSubScene		{get; private set;}

	/// <summary>
	/// サブシーン名。
	/// </summary>
	public string		Name			{get; private set;}

	/// <summary>
	/// サブシーンの型。
	/// </summary>
	public System.Type	SubSceneType	{get; private set;}

	/// <summary>
	/// 非同期で読み出すかどうか。
	/// </summary>
	public bool			IsAsync			{get; private set;}
}
