/*
 * Holds the known patch files by file name and attaches a ResourceDownLoadComponent, set up with a
 * built URL, to a given GameObject. When the name is not registered, a ResourceDownFailComponent
 * is attached instead and no download starts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class ResourceDownLoadManager : Singleton< ResourceDownLoadManager > 
{
	public Dictionary<string , PatchFile> dicPatchFileList = new Dictionary<string, PatchFile> ();

	public void Initialize()
	{}

	public void AddPatchFileInfo( PatchFile PatchFileInfo )
	{
		// Dictionary.Add throws if the same file name is added twice.
		dicPatchFileList.Add( PatchFileInfo.FileName , PatchFileInfo );
	}

	public void AddResourceDownLoadComponent( GameObject AttachObject , string filename , System.Action EndDownLoad , bool bCompleteDestoryObject = false )
	{
		PatchFile PatchFileInfo = null;
		dicPatchFileList.TryGetValue( filename , out PatchFileInfo );

		if( PatchFileInfo == null )
		{
			AttachObject.AddComponent( typeof(ResourceDownFailComponent) );
			return;
		}

		string strURL = GetResourceDownLoadURL( PatchFileInfo );
		ResourceDownLoadComponent DLCompo = (ResourceDownLoadComponent)AttachObject.AddComponent( typeof(ResourceDownLoadComponent) );
		DLCompo.SetComponent( strURL , PatchFileInfo , EndDownLoad , bCompleteDestoryObject );
	}

	public void AddResourceDownLoadComponent( GameObject AttachObject , string filename , System.Action<string> EndDownLoadFileName , bool bCompleteDestoryObject = false )
	{
		PatchFile PatchFileInfo = null;
		dicPatchFileList.TryGetValue( filename , out PatchFileInfo );

		if( PatchFileInfo == null )
		{
			AttachObject.AddComponent( typeof(ResourceDownFailComponent) );
			return;
		}
		
		string strURL = GetResourceDownLoadURL( PatchFileInfo );
		ResourceDownLoadComponent DLCompo = (ResourceDownLoadComponent)AttachObject.AddComponent( typeof(ResourceDownLoadComponent) );
		DLCompo.SetComponent( strURL , PatchFileInfo , EndDownLoadFileName , bCompleteDestoryObject );
	}

	public string GetResourceDownLoadURL( PatchFile PatchFileInfo )
	{
		// Parsed with the invariant culture, so the version must use a dot as decimal separator;
		// text that is not a number makes float.Parse throw.
		float nPatchVer = float.Parse( PatchFileInfo.Version , CultureInfo.InvariantCulture );
		string strVer = string.Empty;

		// Versions at or below 0.50205 all share one folder: version "0.4" gives
		// "ver0.50205/{Path}/", while "0.6" gives "ver0.6/{Path}/".
		if( nPatchVer <= 0.50205f )
		{
			strVer = string.Format(CultureInfo.InvariantCulture, "ver{0}/{1}/" ,0.50205f.ToString(CultureInfo.InvariantCulture) ,PatchFileInfo.Path );
		}
		else
		{
			strVer = string.Format(CultureInfo.InvariantCulture, "ver{0}/{1}/" ,nPatchVer ,PatchFileInfo.Path );
		}
		
		// For example, version 0.6, path "a" and file "b" yield ConnectUpdateURL +
		// "/Android/Live/ver0.6/a/b.scab".
		string strDownLoadURL = UpdatePatchManager.ConnectUpdateURL +  "/Android/Live/" + strVer + PatchFileInfo.FileName + ".scab";
		return strDownLoadURL;
	}

	public bool GetPatchFileInfo( string filename , out PatchFile PatchFileInfo )
	{
		// Returns false with a null PatchFileInfo when the name is not registered.
		return dicPatchFileList.TryGetValue( filename , out PatchFileInfo );
	}

	public bool IsPatchFile( string filename )
	
	{
		bool isContain = dicPatchFileList.ContainsKey( filename );
		return isContain;
	}
}
