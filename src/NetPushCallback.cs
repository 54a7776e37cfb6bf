/// <summary>
/// Delegate type for handlers that take one SocketPackage and return nothing.
/// </summary>
public delegate void NetPushCallback(SocketPackage package);
