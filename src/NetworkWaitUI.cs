using UnityEngine;

/// <summary>
/// 네트워크 Wait처리를 위한 컴포넌트
/// </summary>
public class NetworkWaitUI : MonoBehaviour
{
	public GameObject m_SpinObject;

	//------------------------------------------------ < MonoBehaviour Functions. > 
	protected void Awake()
	{
		// The wait UI survives scene loads, including the reload to login after binding.
		DontDestroyOnLoad(this.gameObject);
	}
}
