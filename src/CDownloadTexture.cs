/*
 * Downloads an asset bundle holding one texture and puts that texture on this object's UITexture
 * through a per-widget material. It reports success or failure through the two callbacks passed to
 * SetDownLoad, and unloads the bundle when the component is destroyed.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent (typeof(UITexture))]
public class CDownloadTexture : MonoBehaviour {
	string m_URL;
	Material m_Mat = null;
	Texture2D m_Tex = null;
	Action m_ActDownLoad = null;
	Action m_ActException = null;
	AssetBundleCreateRequest CreateAsset;
	#region ServerURL
	
	const string UpdateURL = "https://cdn.example/game19/soccerspirits";
	
	const string DeviceURL = "/Android/HighTextures";
	#endregion
	public string FileName;
	public void SetDownLoad(string filename, Action EndActionDownload, Action ActionException)
	{
		// For example, filename "abc" gives UpdateURL followed by
		// "/Android/HighTextures/abc.scab".
		m_URL = UpdateURL + DeviceURL + "/" + filename + ".scab";
		m_ActDownLoad = EndActionDownload;
		m_ActException = ActionException;
		FileName = filename;
		StartCoroutine(StartDownload());
	}
	private IEnumerator StartDownload()
	{
		using ( WWW www = new WWW(m_URL) )
		{	
			yield return www;
			// On a download error, the exception callback runs first and then only this component
			// is destroyed; the GameObject and its UITexture remain.
			if(www.error != null)
			{
				if(m_ActException != null)
				   m_ActException();
				Debug.Log(www.error);
				www.Dispose();
				DestroyImmediate(this);
				yield break;
			}
			CreateAsset = AssetBundle.CreateFromMemory(www.bytes);
			// The bundle is built asynchronously, so the loop waits a frame at a time until it is
			// done.
			while(!CreateAsset.isDone)
			{
				yield return null;
			}
			if(CreateAsset.assetBundle == null)
			{
				if(m_ActException != null)
				   m_ActException();
				DestroyImmediate(this);
				Debug.Log("m_ActException");
				yield break;
			}
			m_Tex = CreateAsset.assetBundle.mainAsset as Texture2D ;
			// If the bundle's main asset is not a Texture2D, neither callback runs.
			if( m_Tex != null )
			{
				m_Tex.filterMode = FilterMode.Trilinear;
				UITexture TexCompo = GetComponent<UITexture>();
				
				// A new material is used in both branches, so setting mainTexture changes only
				// this widget's material and not the one it started with.
				if(TexCompo.material == null)
				   m_Mat = new Material(Shader.Find("Unlit/Transparent Colored"));
				else
				   m_Mat = new Material(TexCompo.material);
				
				TexCompo.material = m_Mat;
				m_Mat.mainTexture = m_Tex;
				if(m_ActDownLoad != null)
				   m_ActDownLoad();
				Debug.Log("Complete m_ActDownLoad");
			}
			www.Dispose();
		}
	}
	void OnDestroy()
	{
		// Unload(true) also frees the loaded texture, so the UITexture loses its image once this
		// component is destroyed.
		if((CreateAsset != null) && (CreateAsset.assetBundle != null))
		   CreateAsset.assetBundle.Unload(true);
		else
		   CreateAsset = null;
		if(m_Mat != null)
		   m_Mat = null;
		if(m_Tex != null)
		   m_Tex = null;
	}
}
