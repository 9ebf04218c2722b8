/*
 * Holds the bracket's group roots for the 2, 4, 8 and 16 slot rounds and their connector lines,
 * with no logic of its own.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CPVPMatchList : MonoBehaviour
{
    public Transform ParentGroup2;
    public Transform ParentGroup4;
    public Transform ParentGroup8;
    public Transform ParentGroup16;

    public Transform ParentGroupLine4;
    public Transform ParentGroupLine8;
    public Transform ParentGroupLine16;
}
