/*
 * Keeps one state component of type T on a target object. ChangeState records the old state,
 * immediately destroys the existing T component, adds the named component and returns it.
 */
using UnityEngine;

public class CState<T> : MonoBehaviour
{

}

/// <summary>
/// 파라미터로 들어온 클래스(Component의 상속을 받는)를 상태로 사용한다.
/// 컴포넌트 추가 혹은 제거에 따른 상태변경을 하게된다.
/// </summary>
public class CStateMachine<T> where T : Component
{
    private GameObject m_MachineObject;
    private T m_CurrentState;
    private T m_PrevState;

    public CStateMachine(GameObject TargetObject)
    {
        m_MachineObject = TargetObject;
    }

    public T CurrentState
    {
        get { return m_CurrentState; }
        set { m_CurrentState = value; }
    }
    public T PrevState
    {
        get { return m_PrevState; }
        set { m_PrevState = value; }
    }

    public T ChangeState(string ChangeState)
    {
        m_PrevState = m_CurrentState;

        if (m_MachineObject.GetComponent<T>() != null)
        {
            T RemoveState = m_MachineObject.GetComponent<T>();
            GameObject.DestroyImmediate(RemoveState);
        }

        // The cast throws if the named component is not a T.
        m_CurrentState = (T)m_MachineObject.AddComponent(ChangeState);

        return m_CurrentState;
    }
}
