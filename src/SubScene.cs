/*
 * Base class for sub-scenes. On its first Awake, when a SubSceneManager exists, the object is
 * moved under its load data's parent, reported as loaded and shown through OnLoad. OnLoad hides
 * the given object and activates this one, and OnUnload reverses both. Subclasses override
 * eSubScne to pick their load data.
 */
using UnityEngine;

/// <summary>
/// サブシーンの基底クラス
/// </summary>
public class SubScene : MonoBehaviour
{
	public virtual eSUBSCENE	eSubScne	{get{ return eSUBSCENE.NONE;}}
	protected bool				m_IsAwaked	= false;

	/// <summary>
	/// 初回のみ、ロードデータの親の下に付け直し、
	/// ロード完了を通知してOnLoadを呼び出す。
	/// </summary>
	protected virtual void Awake()
	{
		if(!m_IsAwaked && SubSceneManager.Instance != null)
		{
			m_IsAwaked = true;

			//コンテンツデータを取得。
			SubSceneLoadData data = SubSceneManager.Instance.GetSubSceneLoadData( eSubScne );

			//親を設定し直す。
			if(data != null)
			{
				transform.parent		= data.Parent;
				transform.localPosition	= Vector3.zero;
				transform.localScale	= Vector3.one;
			}

			SubSceneManager.Instance.OnLoadCompleteSubScene( eSubScne, this );

			OnLoad(data == null ? null : data.HideSceneObj);
		}
	}

	/// <summary>
	/// ロードして表示するときの処理
	/// </summary>
	public virtual void OnLoad(GameObject hideSceneObj = null)
	{
		// If Awake has not run yet, Awake runs instead and calls OnLoad itself with the load
		// data's hide object, so the hideSceneObj passed here is ignored.
		if(!m_IsAwaked)
		{
			Awake();
			return;
		}

		//どのシーンを隠すかを記憶
		m_HideSceneObj		= hideSceneObj;

		//隠す
		if(hideSceneObj != null)
		{
			hideSceneObj.SetActive( false );
		}

		gameObject.SetActive( true );
	}

	/// <summary>
	/// 消える時の処理
	/// </summary>
	public virtual void OnUnload()
	{
		gameObject.SetActive(false);

		//隠したシーンを戻す
		if(m_HideSceneObj != null)
		{
			m_HideSceneObj.SetActive( true );
		}
	}

	/// <summary>
	/// OnLoadする時に引数で指定されたかくしたオブジェクト
	/// </summary>
	protected GameObject	m_HideSceneObj;
}
