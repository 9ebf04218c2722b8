using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// A value type, so assigning or returning it copies both records.
/// </summary>
public struct ColPlayerInfo
{
    public int Col_Player_N { get; set; }        // N등 기록
    public int Col_Player_E { get; set; }        // E등 기록
}
