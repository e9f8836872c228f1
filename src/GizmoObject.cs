using UnityEngine;

/// <summary>
/// Marks a spawn point; enemies appear within radius of it.
/// </summary>
public class GizmoObject : MonoBehaviour
{
    public float radius = 1f;
}
