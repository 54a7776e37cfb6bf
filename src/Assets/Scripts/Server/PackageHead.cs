/// <summary>
/// 包头: the parsed response head, and the request head of a GameAction.
/// </summary>
public class PackageHead
{
    public int StatusCode;
    public string Description;
    public int MsgId;
    public int ActionId;
    public string StrTime;
    public string SessionId;
    public int UserId;
}

public class SocketPackage
{
}

public class HttpPackage
{
}

public enum ProtoIndexes
{
    S_GetPlayerHeadIconRequest = 1009,
    S_ModifyHeadIconRequest = 1010,
    S_CheckLocalVersion = 2007,
    S_PassportLogin = 3001,
    S_AccessServer = 3002,
}

/// <summary>
/// GuideID of the 3002 reply: CreateRole while the account has no role yet, 0 otherwise.
/// </summary>
public enum GuideRoleProtocol
{
    None = 0,
    CreateRole = 1,
}
