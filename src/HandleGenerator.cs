/// <summary>
/// Makes handles for cards the client builds itself (tutorial, dummy and opponent cards). They count
/// down from -1, so they are never 0 (no card) and never one of the server's handles, which are
/// positive; Refresh starts the count again when the tables are loaded anew.
/// </summary>
public class HandleGenerator : Singleton<HandleGenerator>
{
    long m_LastHandle;

    public long Gen()
    {
        return --m_LastHandle;
    }

    public void Refresh()
    {
        m_LastHandle = 0;
    }
}
