/*
 * Base for reward displays; subclasses override whichever empty SetData overload fits.
 */
using UnityEngine;

public class BaseRewardBehaviour : MonoBehaviour 
{
    public virtual void SetData()
    {

    }

    public virtual void SetData(InvenCard card)
    {

    }
    
    public virtual void SetData(int nValue)
    {

    }
}
