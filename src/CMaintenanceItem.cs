/*
 * Shows a maintenance notice with the time until start. After 10 seconds it plays its position
 * tween in reverse and destroys its object when that tween finishes.
 */
using UnityEngine;

public class CMaintenanceItem : MonoBehaviour
{
    public UILabel LabelText;

    private float fLocalTime = 0f;
    private float fDestoryTime = 10.0f;

    public void SetMaintenance(SC_Maintenance MaintenanceMsg)
    {        
        // Whole part of remain_start_time / 60; for example, 150 gives 2.
        int nMaintenanceTime = (int)(MaintenanceMsg.remain_start_time / 60);
        Debug.Log(string.Format("Maintenance Time : {0}", nMaintenanceTime));
        LabelText.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText("ui_server_check_schedule") , nMaintenanceTime );
    }

    void FixedUpdate()
    {
        fLocalTime += Time.fixedDeltaTime;

        // Once the 10 seconds pass, every later fixed step plays the tween backward again and
        // reassigns the finish callback.
        if ( fLocalTime >= fDestoryTime)
        {
            gameObject.GetComponent<TweenPosition>().Play(false);
            gameObject.GetComponent<TweenPosition>().onFinished = EndMaintenance;
        }
    }

    private void EndMaintenance(UITweener tween) 
    {
        Destroy(gameObject);
    }
}
