/// <summary>
/// 网络管理。Registered by AppMain; the game has no network calls yet.
/// </summary>
public class NetManager : BaseManager
{
    public NetManager()
    {
    }
}
