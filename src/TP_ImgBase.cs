/*
 * Empty MonoBehaviour base class that the TP_Img image components derive from.
 */
using UnityEngine;

public class TP_ImgBase : MonoBehaviour 
{

}
