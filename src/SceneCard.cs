/// <summary>
/// Holds eight read-write integer auto-properties that all start at zero, because the empty
/// constructor assigns nothing, and no value here is checked or limited.
/// </summary>
public class SceneCard 
{
    public SceneCard()
    {

    }
    public int ID
    {
        set;
        get;
    }
    public int Reverse
    {
        set;
        get;
    }
    public int Show
    {
        set;
        get;
    }
    public int Position 
    {
        set;
        get;
    }
    public int EffColor 
    {
        set;
        get;
    }
    public int Fx
    {
        set;
        get;
    }
    public int Shake 
    {
        set;
        get;
    }
    public int Effect
    {
        set;
        get;
    }
}
