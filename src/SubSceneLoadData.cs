/*
 * Holds the parent Transform and the object to hide for one sub-scene load; SetData lets a single
 * instance be refilled for later loads.
 */
using UnityEngine;

/// <summary>
/// コンテンツロード時のパラメータ
/// </summary>
public class SubSceneLoadData
{
	public SubSceneLoadData( Transform parent, GameObject hideSceneObj )
	{
		SetData( parent, hideSceneObj );
	}

	public void SetData(Transform parent, GameObject hideSceneObj)
	{
		Parent			= parent;
		HideSceneObj	= hideSceneObj;
	}

	/// <summary>
	/// サブシーンの親にするTransform。
	/// </summary>
	public Transform Parent			{get; private set;}

	/// <summary>
	/// サブシーン表示時に隠す親Hierarchy。
	/// </summary>
	public GameObject HideSceneObj	{get; private set;}
}
