/*
 * Sends functionName to target, or to every transform under it, once a press has been held for
 * more than 0.3 seconds. OnPress records the press time and Update checks it every frame. When it
 * fires, it cancels NGUI's pending click on this object, releases any UIDragPanelContents press,
 * and disables this object's UIButtonMessage and drag components so the release does not also act
 * as a click. After release, Update re-enables them and sends the UIButton its release. Dragging
 * or scrolling a draggable item cancels the hold.
 */
using UnityEngine;

/// <summary>
/// 버튼 홀딩시 
/// </summary>

public class UIButtonMessageForLongPress : MonoBehaviour
{
	private const float pressInterval = 0.3f;

	public GameObject target;
	public string functionName;
	public bool includeChildren = false;

	/// <summary>
	/// Null when no hold is pending; it is set on press and cleared on release, on firing, or on a
	/// drag.
	/// </summary>
	float? m_PressedTime;
	/// <summary>
	/// Set on release so that the next Update restores the other components.
	/// </summary>
	bool m_bEndProcess;

	void OnPress(bool isPressed)
	{
		// Unity still delivers messages to disabled components, so this check is needed.
		if (this.enabled == false)
			return;

		if (isPressed)
		{
			m_PressedTime = Time.time;
		}
		else
		{
			m_PressedTime = null;
			m_bEndProcess = true;
		}
	}

	void Update()
	{
		// Hold 상태
		if (m_PressedTime != null)
		{
			// For example, a press at 2.0 s fires on the first frame where Time.time is past 2.3
			// s.
			if ((Time.time - m_PressedTime) > pressInterval)
			{
				// Cleared first so the message is sent only once per hold.
				m_PressedTime = null;
				
				if( UICamera.currentTouch != null && UICamera.currentTouch.pressed == gameObject)
				{
					// Clearing the pressed object and the click notification keeps UICamera from
					// treating the coming release as a click.
					UICamera.currentTouch.pressed = null;
					UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
				}

				UIDragPanelContents contents = gameObject.GetComponent<UIDragPanelContents>();
				if( contents != null )
				{
					contents.OnPress(false);
				}

				EnableOtherMsg( false );

				Send( );
			}
		}
		else if( m_bEndProcess )
		{
			// m_bEndProcess is set whenever a press ends, so this also runs after a short press.
			// Re-enabling then leaves the components as they already were.
			UIButton button = gameObject.GetComponent<UIButton>();
			if( button != null)
			{
				button.OnPress(false);
			}

			m_bEndProcess = false;

			EnableOtherMsg( true );
		}
	}


	void EnableOtherMsg( bool bEnable )
	{
		UIButtonMessage[] btns = gameObject.GetComponents<UIButtonMessage>();
		foreach( UIButtonMessage btn in btns )
		{
			btn.enabled = bEnable;
		}

		UIDragPanelContents contents = gameObject.GetComponent<UIDragPanelContents>();
		if( contents != null )
		{
			contents.enabled = bEnable;
		}
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
			return;

		// A null target falls back to this object and stays stored.
		if (target == null)
			target = gameObject;

		if (includeChildren)
		{
			Transform[] transforms = target.GetComponentsInChildren<Transform>();

			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
				// Every transform in the target hierarchy, the target included, receives this
				// object as the argument; a receiver is not required.
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrag(Vector2 delta)
	{
		CheckDrag();
	}

	void OnScroll(float delta)
	{
		CheckDrag();
	}


	/// <summary>
	/// Only objects carrying UIDragPanelContents cancel the hold, so dragging a plain button still
	/// fires it.
	/// </summary>
	void CheckDrag()
	{
		if (gameObject.GetComponent<UIDragPanelContents>() != null)
		{
			m_PressedTime = null;
		}
	}
}
