/*
 * Marks an enemy; SetDestroy removes its object after the given seconds.
 */
using UnityEngine;

public class DestroyGameObject : MonoBehaviour
{
    public void SetDestroy(float time)
    {
        Destroy(gameObject, time);
    }
}
