//包头解析','分割	
public interface IHeadFormater
{   
    /// <summary>
    /// Text input is read according to the given NetworkType. The byte overload returns the body as
    /// raw bytes.
    /// </summary>
    bool TryParse(string data, NetworkType type, out PackageHead head, out object body);
    
    bool TryParse(byte[] data, out PackageHead head, out byte[] bodyBytes);
    
    byte[] BuildHearbeatPackage();
}
