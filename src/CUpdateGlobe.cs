/*
 * Shows the first nGlobe + 1 balls and hides the rest; for example, nGlobe 1 leaves balls 0 and 1
 * active and hides balls 2 and 3.
 */
using UnityEngine;

public class CUpdateGlobe : MonoBehaviour
{
    // 구체
    public Transform[] arParentBall = new Transform[4];

    // 설정한 구체 개수만큼만 활성화
    public void UpdateEnableGlobe( int nGlobe )
    {
        for ( int i=0; i<arParentBall.Length; ++i )
        {
            if ( nGlobe < i ) 
            {
                arParentBall[i].gameObject.SetActive( false );
            }
            else
            {
                arParentBall[i].gameObject.SetActive( true );
            }
        }
    }
}
