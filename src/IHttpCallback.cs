/// <summary>
/// Implementers receive each HTTP package through this single callback method.
/// </summary>
public interface IHttpCallback
{
    void OnHttpRespond(HttpPackage package);
}
