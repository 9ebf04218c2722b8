/*
 * Stores one settable file name string on a GameObject.
 */
using UnityEngine;
// assetbundle Check.
public class ResourceLoadAssetCheck : MonoBehaviour 
{
	public string LoadFileName { get; set; }
}
