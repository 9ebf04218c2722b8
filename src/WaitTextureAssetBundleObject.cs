/*
 * Holds pending texture asset bundle requests. Each parent has a file name, a shader and a
 * WaitList of child entries, and each child pairs a waiting GameObject with its own shader and
 * file name.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaitTextureAssetBundleObject{
	public string									FileName;
	public eASSETSHADER								shader;
	public List<WaitTextureAssetBundleChildObject>	WaitList = new List<WaitTextureAssetBundleChildObject>();
	public WaitTextureAssetBundleObject(string filename ,eASSETSHADER eShader){
		FileName = filename;
		shader = eShader;
	}
}


public class WaitTextureAssetBundleChildObject {
	public GameObject WaitObject;
	public eASSETSHADER shader;
	public string FileName;
	public WaitTextureAssetBundleChildObject(GameObject Obj , eASSETSHADER eShader , string _FileName){
		WaitObject = Obj;
		shader = eShader;
		FileName = _FileName;
	}
}
