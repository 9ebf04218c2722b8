/*
 * Downloads one patch file in a coroutine begun from Start, saves its bytes under the patch file
 * name with NGUITools.Save, then runs whichever completion callback was given and removes itself
 * or its whole GameObject. SetComponent must run before Start, as it does when called right after
 * AddComponent.
 */
using UnityEngine;
using System.Collections;

public class ResourceDownLoadComponent : MonoBehaviour
{
	string m_DownLoadURL = null;
	PatchFile m_PatchFileInfo = null;

	System.Action m_CompleteDownLoad = null;
	bool m_bCompleteDestoryObject = false;
	System.Action<string> m_CompleteDownLoadFileName = null;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (DownLoadCoroutine ());
	}

	/// <summary>
	/// Each overload sets only one of the two callbacks, leaving the other null so just one of them
	/// fires.
	/// </summary>
	public void SetComponent( string DownLoadURL , PatchFile PatchFileInfo , System.Action ActComplete , bool _CompleteDestoryObject )
	{
		m_DownLoadURL = DownLoadURL;
		m_PatchFileInfo = PatchFileInfo;
		m_CompleteDownLoad = ActComplete;
		m_bCompleteDestoryObject = _CompleteDestoryObject;
	}

	public void SetComponent( string DownLoadURL , PatchFile PatchFileInfo , System.Action<string> ActCompleteFileName, bool _CompleteDestoryObject )
	{
		m_DownLoadURL = DownLoadURL;
		m_PatchFileInfo = PatchFileInfo;
		m_CompleteDownLoadFileName = ActCompleteFileName;
		m_bCompleteDestoryObject = _CompleteDestoryObject;
	}

	IEnumerator DownLoadCoroutine ()
	{
		using (WWW Asset = new WWW( m_DownLoadURL ))
		{
			yield return Asset;
			
			// On error only the log is written and no callback runs, but the cleanup below still
			// does.
			if (Asset.error != null) 
			{
				Debug.Log (Asset.error);
				Debug.Log (m_PatchFileInfo.FileName);
			}
			else 
			{
				NGUITools.Save( m_PatchFileInfo.FileName , Asset.bytes , null );

				if( null != m_CompleteDownLoad )
				{
					m_CompleteDownLoad ();
				}

				if( null != m_CompleteDownLoadFileName )
				{
					m_CompleteDownLoadFileName( m_PatchFileInfo.FileName );
				}
			}

			Asset.Dispose();
		}
		
		yield return null;

		if( m_bCompleteDestoryObject )
		{
			Destroy( this.gameObject );
		}
		else
		{
			Destroy( this );
		}
	}
}
