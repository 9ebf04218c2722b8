/*
 * Places a tutorial arrow at a position and rotation read from the step's data, then turns on the
 * manager's black mask panel. StartScript reuses the object GetObject returns for the name
 * TT_Arrow when there is one. Otherwise it loads the TP_Arrow prefab, parents it under the
 * manager's current object and names it. OnDisable turns the mask off again.
 */
using UnityEngine;

public class TT_Arrow : TT_Common
{
	public override void StartScript()
	{

        m_strObjName = "TT_Arrow";


        // All three values are parsed with the invariant culture, so "12.5" is read with '.' as
        // the decimal point whatever the device locale. A malformed value throws before any object
        // is touched.
        float XPos = float.Parse(m_TutorialData.TT_TValue1, System.Globalization.CultureInfo.InvariantCulture);
        float YPos = float.Parse(m_TutorialData.TT_TValue2, System.Globalization.CultureInfo.InvariantCulture);
        float Rotation = float.Parse(m_TutorialData.TT_TValue3, System.Globalization.CultureInfo.InvariantCulture);


        GameObject obj = SingletonBehaviour<TutorialManager>.Instance.GetObject(m_strObjName);

        if (obj != null)
        {
            Vector3 pos = new Vector3(XPos, YPos, -100f);
            obj.GetComponent<TP_Arrow>().SetPosAndRot(pos, Rotation);

            SingletonBehaviour<TutorialManager>.Instance.SetShowBlackMaskPanel( true );

            return;
        }
        else
        {

            obj = Instantiate(Resources.Load("Prefab/Tutorial/TP_Arrow")) as GameObject;
            obj.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
            obj.transform.localPosition = Vector3.back * 6;
            obj.transform.localScale = Vector3.one;
            // Given the same name that GetObject is queried with above.
            obj.name = m_strObjName;

            Vector3 ArrowPos = new Vector3(XPos, YPos, -100f);
            obj.GetComponent<TP_Arrow>().SetPosAndRot(ArrowPos, Rotation);

            SingletonBehaviour<TutorialManager>.Instance.SetShowBlackMaskPanel( true );
        }


	}

    /// <summary>
    /// Hides the mask that StartScript showed when this component is disabled.
    /// </summary>
    void OnDisable()
    {
        SingletonBehaviour<TutorialManager>.Instance.SetShowBlackMaskPanel(false);
    }


}
