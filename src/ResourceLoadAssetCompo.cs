/*
 * Loads an asset bundle by name from bytes held by AssetBundleManager, or first downloads the file
 * through ResourceDownLoadManager and then retries. A new bundle is registered under the name's
 * hash code and its creating entry is cleared; audio is then handed to a callback or played
 * through CSoundManager. Removal is deferred to FixedUpdate through m_bDestroy. CreateLoadCompo,
 * and for audio SetAudioSource or the callback setter, must be called before Start.
 */
using UnityEngine;
using System;
using System.Collections;

public class ResourceLoadAssetCompo : MonoBehaviour 
{
	Transform m_transform;

	public Type m_Type;

	public string m_LoadName;
	// sound..
	AudioSource m_AudioSource;
	bool m_bOneShot = true;
	// asset Color..
	public eASSETSHADER m_eColor;

	Action< string ,AudioClip > m_EndActionLoadComplete;
	// Use this for initialization
	void Start ()
	{
		m_bDestroy = false;
		StartCoroutine ( AssetLoadCoroutine () );
	}

	bool m_bDestroy = false;
	void FixedUpdate ()
	{
		if( m_bDestroy )
		{
			m_bDestroy = false;
			
			// UITexture loads remove only this component unless the object has no UITexture;
			// AudioClip loads remove the whole object; other types are left in place.
			if( m_Type.Equals( typeof( UITexture ) ) )
			{
				Destroy( this );
				if( m_transform.GetComponent<UITexture>() == null )
					Destroy( this.gameObject );
			}
			else if( m_Type.Equals( typeof( AudioClip ) ) )
			{
				Destroy( this );
				Destroy( this.gameObject );
			}
		}
	}

	public void CreateLoadCompo( Type type , string FileName , eASSETSHADER eColor )
	{
		m_transform = transform;

		m_Type = type;
		m_LoadName = FileName;
		m_eColor = eColor;
	}

	public void SetAudioSource( AudioSource AudioSrc , bool OneShot )
	{
		m_AudioSource = AudioSrc;
		m_bOneShot = OneShot;
	}

	public void SetAudioclipLoadCompleteAction( Action<string,AudioClip> endAction )
	{
		m_EndActionLoadComplete = endAction;
	}

	IEnumerator AssetLoadCoroutine()
	{
		byte[] AssetBytes = SingletonBehaviour<AssetBundleManager>.Instance.GetAssetBundleBytes(m_LoadName);

		if (AssetBytes == null)
		{
			// The download component calls EndResourceDownLoad, which reruns this coroutine to
			// look the bytes up again; an unregistered name gets a ResourceDownFailComponent and
			// no retry.
			Singleton<ResourceDownLoadManager>.Instance.AddResourceDownLoadComponent(this.gameObject, m_LoadName, EndResourceDownLoad, false);
			yield break;
		}
		
		AssetBundleCreateRequest CreateAsset = AssetBundle.CreateFromMemory(AssetBytes);
		while( !CreateAsset.isDone ) { yield return null; }
	
		if( CreateAsset.assetBundle == null )
		{
			Destroy( this.gameObject );
			yield break;
		}
		
		// An existing entry under the same hash is kept rather than replaced.
		if (SingletonBehaviour<AssetBundleManager>.Instance.GetAssetBundle(m_LoadName.GetHashCode()) == null)
		{
			SingletonBehaviour<AssetBundleManager>.Instance.AddBundle(m_LoadName.GetHashCode(), m_LoadName, CreateAsset.assetBundle, null);
		}
			
		SingletonBehaviour<AssetBundleManager>.Instance.RemoveCreatingAssetBundle(m_LoadName , m_eColor );
		
		ExecuteLoadAsset(CreateAsset.assetBundle);
	}

	private void ExecuteLoadAsset(AssetBundle _assetbundle)
	{
		if (this.m_Type.Equals(typeof(UITexture)))
		{
			if (m_transform.GetComponent<UITexture>() != null)
			{
				GameObject TexPrefab = _assetbundle.mainAsset as GameObject;
			}
			
			m_bDestroy = true;
		}
		else if (this.m_Type.Equals(typeof(AudioClip)))
		{
			// wave play
			if (this.m_EndActionLoadComplete != null)
			{
				this.m_EndActionLoadComplete.DynamicInvoke (m_LoadName , _assetbundle.mainAsset );
			}
			else
			{
				CSoundManager.Instance.PlaySoundAssetBundle (m_AudioSource , _assetbundle , m_bOneShot);
			}
				
			m_bDestroy = true;
		}
	}

	void EndResourceDownLoad()
	{
		StartCoroutine( AssetLoadCoroutine() );
	}
}
