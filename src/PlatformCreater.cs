using UnityEngine;

/// <summary>
/// Keeps two live segments and recycles the older one as the next segment ahead.
/// </summary>
public class PlatformCreater : MonoBehaviour
{
    int platformCount = 0;


    GameObject PlatformEvn;
    GameObject platform1;
    GameObject platform2;
    bool isInit = false;
    PlatformEntity platformEntity;
    /// <summary>
    /// Invoked by message from a Platform nearing its end. It rotates the pair so platform1 always
    /// holds the segment to reuse next.
    /// </summary>
    public void createPlatform()
    {
        var oldPatform = CeateNewPlatform();
        platform1 = platform2;
        platform2 = oldPatform;
    }

    public void Start()
    {
        platformEntity = PlatformMgr.GetInstance().CurrentPlatform();
        platform2 = this.CeateNewPlatform();
    }

    GameObject CeateNewPlatform()
    {
        platformCount += 1;
        GameObject newPatform;
        // Only the first two calls instantiate. After that, the segment behind the player is moved
        // forward.
        if (platform1 == null)
        {
            newPatform = PlatformMgr.GetInstance().CreateCurrentPlatform();
        }
        else
        {
            newPatform = platform1;
        }

        newPatform.SetActive(true);
        Platform platform = newPatform.GetComponent<Platform>();
        platform.index = platformCount;
        platform.DoInit();
        newPatform.transform.parent = this.transform.parent;
        newPatform.transform.localRotation = Quaternion.identity;
        newPatform.transform.localScale = Vector3.one;
        // Segment n sits at z = n * length. It is assumed to line up with Platform's check that
        // uses the end position and the shared length.
        newPatform.transform.localPosition = new Vector3(0, 0, platformCount * platformEntity.lenght);
        return newPatform;
    }
}
