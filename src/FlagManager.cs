/*
 * Keeps string flags by id in one process-wide map. The typed properties read fixed keys for the
 * strong-enemy appearance, hero entry and raid level.
 */
using System.Collections.Generic;

public class FlagManager : Singleton<FlagManager> 
{
    private Dictionary<string, string> m_FlagValues = new Dictionary<string, string>();

    private FlagManager() { }

    public void SetFlag(string id, string val)
    {
        m_FlagValues[id] = val;
    }

    public bool RemoveFlag(string id)
    {
        return m_FlagValues.Remove(id);
    }

    public void Clear()
    {
        m_FlagValues.Clear();
    }
    
    public string GetFlag(string id)
    {
        string tmpStr = null;
        // A missing id gives null.
        return m_FlagValues.TryGetValue(id, out tmpStr) ? tmpStr : null;
    }

    public bool IsExistFlag(string id)
    {
        return m_FlagValues.ContainsKey(id);
    }

    public int GetIntFlagVal(string id, int defaultVal = 0)
    {
        string tmpVal = null;
        // A missing id gives defaultVal; a stored value that isn't an integer makes int.Parse
        // throw.
        return m_FlagValues.TryGetValue(id, out tmpVal) ? int.Parse(tmpVal) : defaultVal;
    }

    public bool IsAppearPowerfulEnemy { get { return IsExistFlag("_AS_OPEN"); } }
    public int PowerfulEnemyMatchID { get { return GetIntFlagVal("_AS_OPEN"); } }
    /// <summary>
    /// Removes all three related keys together.
    /// </summary>
    public void ClearPowerfulEnemy() { RemoveFlag("_AS_OPEN"); RemoveFlag("_HERO_OPEN"); RemoveFlag("_RaidLevel"); }

    public bool IsEntryHero { get { return IsExistFlag("_HERO_OPEN"); } }

    public int RaidLevel {  get { return GetIntFlagVal("_RaidLevel"); } }
}
