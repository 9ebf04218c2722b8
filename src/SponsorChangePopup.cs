/*
 * Derives from SponsorPopup and adds no members of its own.
 */
using UnityEngine;

public class SponsorChangePopup : SponsorPopup
{
}
