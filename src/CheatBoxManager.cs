/*
 * Holds a type field and two input fields; the exit button hides the box by deactivating its
 * GameObject.
 */
using UnityEngine;

public class CheatBoxManager : MonoBehaviour
{
    //---------------------------------------------------------------------------------------------------
    // Public
    //---------------------------------------------------------------------------------------------------
    public UIInput InputType;
    public UIInput Input1;
    public UIInput Input2;

    void OkBtnClick()
    {
    }

    void ExitBtnClick()
    {
        gameObject.SetActive( false );
    }
}
