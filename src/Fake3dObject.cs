using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root의 X축에 따라 입체감 있도록 자식 오브젝트를 이동시킵니다. 
/// 단일 UIPanel 및 배경이 없는 상태에서만 사용(Dirty Flag 시스템을 따르지 않음)
/// </summary>
public class Fake3dObject : MonoBehaviour
{
    public GameObject m_RootObj;
    public List<GameObject> m_ChildObjList = new List<GameObject>();
    public float m_BottomY = -320f;     // 하단 기준점

    float m_PrevRootPosX;
    Dictionary<GameObject, float> m_MultiplyValues = new Dictionary<GameObject, float>();

    void Start()
    {
        // 자식 iUI게임오브젝트의 Transform.Y 값에 스케일로 하단 계산 후 승수 계산하여 보관
        foreach (var item in m_ChildObjList)
        {
            float height = float.PositiveInfinity;
            var tmpUISprites = item.GetComponentsInChildren<UISprite>(true);
            foreach (var sprite in tmpUISprites)
            {
                float tmpPos = 0f;
                switch (sprite.pivot)
                {
                    case UIWidget.Pivot.TopLeft:
                    case UIWidget.Pivot.Top:
                    case UIWidget.Pivot.TopRight:
                        // 하단 Y폭을 계산
                        tmpPos = sprite.transform.localPosition.y - sprite.transform.localScale.y;
                        break;
                    case UIWidget.Pivot.Left:
                    case UIWidget.Pivot.Center:
                    case UIWidget.Pivot.Right:
                        // 1/2 만큼 계산
                        tmpPos = sprite.transform.localPosition.y - sprite.transform.localScale.y * 0.5f;
                        break;
                    case UIWidget.Pivot.BottomLeft:
                    case UIWidget.Pivot.Bottom:
                    case UIWidget.Pivot.BottomRight:
                        // 계산하지 않음
                        tmpPos = sprite.transform.localPosition.y;
                        break;
                }
                height = Mathf.Min(height, tmpPos);
            }
            // Children lower on screen get a larger factor and so move further. A child with no
            // sprites gets a height of infinity, which gives an infinite factor.
            float tmpMultiply = height / m_BottomY;
            m_MultiplyValues.Add(item, tmpMultiply);
        }

        // 원본 값 기억
        m_PrevRootPosX = m_RootObj.transform.localPosition.x;
    }

    void Update()
    {
        // Root 오브젝트의 Transform.X의 변경량
        float tmpPosX = m_RootObj.transform.localPosition.x;
        if (m_PrevRootPosX != tmpPosX)
        {
            float tmpOffset = tmpPosX - m_PrevRootPosX;

            // 현재 위치 계산
            foreach (var item in m_MultiplyValues)
            {
                var tmpTransform = item.Key.transform;
                var tmpLocalPos = tmpTransform.localPosition;
                // Moves by the root's change scaled by each child's factor, so children nearer the
                // bottom look closer.
                tmpLocalPos.x += tmpOffset * item.Value;
                tmpTransform.localPosition = tmpLocalPos;
            }
            m_PrevRootPosX = tmpPosX;
        }
    }
}
