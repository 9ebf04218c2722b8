/// <summary>
/// Hands out handles for cards the client builds itself (opponents' cards, tutorial cards), which
/// the server never numbered. They count down from -1, so they never meet a server handle (> 0).
/// Refresh starts the count again when the data tables are reloaded.
/// </summary>
public class HandleGenerator : Singleton<HandleGenerator>
{
    private long m_LastHandle = 0;

    public void Refresh()
    {
        m_LastHandle = 0;
    }

    public long Gen()
    {
        return --m_LastHandle;
    }
}
