/// <summary>
/// Values handed in by the Android side.
/// </summary>
public class AllManage
{
    public static int CLID;//广告策略
}
