/*
 * Eases this object toward its parent's starting position each frame. Once it is within 5 units on
 * z, it spawns a pickup particle effect at its own spot under the same parent and deactivates
 * itself, only once.
 */
using UnityEngine;

public class MoveToTarget : MonoBehaviour
{
    public float MoveLerpSpeed = 3f;
    private Vector3 targetPos;
    private bool isShowPickupEffect;

    // Use this for initialization
    void Start()
    {
        // Captured once, so later moves of the parent are not followed.
        targetPos = transform.parent.position;        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * MoveLerpSpeed);
        // Signed z distance only, so x and y gaps are ignored and passing beyond the target also
        // counts.
        float dis = targetPos.z - transform.position.z;
        if (dis < 5f && !isShowPickupEffect)
        {
            //拾取
            GameObject hitPickupEffect = ResourceMgr.GetInstance().CreateGameObject("Effect/Powerups/PickupEffect", true);
            hitPickupEffect.transform.localRotation = Quaternion.identity;
            hitPickupEffect.transform.position = transform.position;
            hitPickupEffect.transform.parent = transform.parent;
            hitPickupEffect.SetActive(true);
            ParticleSystem hitPickupSystem = hitPickupEffect.GetComponent<ParticleSystem>();
            hitPickupSystem.Play();
            gameObject.SetActive(false);
            isShowPickupEffect = true;
        }
    }
}
