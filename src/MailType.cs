/// <summary>
/// Mail categories are numbered from 1, so zero matches no defined kind.
/// </summary>
public enum MailType
{
    Friend = 1,
    System = 2,
    notice = 3,
}
