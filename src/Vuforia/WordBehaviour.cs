namespace Vuforia
{
    /// <summary>
    /// 图片扫描类
    /// </summary>
    public class WordBehaviour : WordAbstractBehaviour
    {

    }
}
