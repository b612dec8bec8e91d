/*
 * Passes a collision to the linked CarBase only when the first contact is on the colBody mesh
 * collider found in Awake; other colliders, or an unset car, are ignored.
 */
using UnityEngine;


public sealed class AICarCollision : MonoBehaviour
{

    public CarBase              mCarctl;

    Collider        mColtarget;

    private void Awake()
    {
        mColtarget = transform.Find("colBody").GetComponent<MeshCollider>();
    }

    private void OnCollisionEnter(Collision _collision)
    {

        if(mCarctl == null)
        {
            return;
        }

        if (!_collision.contacts[0].thisCollider.Equals(mColtarget))
        {
            return;
        }


        mCarctl.OnCollision(_collision);
    }
}
