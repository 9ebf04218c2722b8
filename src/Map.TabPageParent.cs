/*
 * Holds the previous-page slot shared by the tab pages attached to it.
 */
using UnityEngine;

public class TabPageParent : MonoBehaviour
{
    public TabPageBehaviour PrevPage { get; set; }
}
