/*
 * Leapfrogs two runway segments. Start places the first segment. After that, each createPlatform
 * message places the next one further along Z and keeps references to the newest two. A new
 * segment comes from PlatformMgr only while platform1 is empty; after that, the older of the pair
 * is reused. From Start onward, A sits at 1L and B at 2L, then A moves to 3L, and so on.
 */
using UnityEngine;

public class PlatformCreater : MonoBehaviour
{
    int platformCount = 0;


    GameObject PlatformEvn;
    GameObject platform1;
    GameObject platform2;
    bool isInit = false;
    PlatformEntity platformEntity;
    public void createPlatform()
    {
        var oldPlatform = CreateNewPlatform();
        platform1 = platform2;
        platform2 = oldPlatform;
    }

    public void Start()
    {
        platformEntity = PlatformMgr.GetInstance().CurrentPlatform();
        platform2 = this.CreateNewPlatform();
    }

    GameObject CreateNewPlatform()
    {
        platformCount += 1;
        GameObject newPlatform;
        if (platform1 == null)
        {
            newPlatform = PlatformMgr.GetInstance().CreateCurrentPlatform();
        }
        else
        {
            newPlatform = platform1;
        }

        newPlatform.SetActive(true);
        Platform platform = newPlatform.GetComponent<Platform>();
        platform.index = platformCount;
        // DoInit lays out objects before the move below; the objects parented to the segment
        // travel with it.
        platform.DoInit();
        newPlatform.transform.parent = this.transform.parent;
        newPlatform.transform.localRotation = Quaternion.identity;
        newPlatform.transform.localScale = Vector3.one;
        // With length L, the Nth segment placed sits at N*L in the parent's space, so segment 3 of
        // length 1000 sits at Z 3000.
        newPlatform.transform.localPosition = new Vector3(0, 0, platformCount * platformEntity.length);
        return newPlatform;
    }
}
