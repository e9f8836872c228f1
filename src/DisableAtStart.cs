using UnityEngine;

/// <summary>
/// Deactivates its own GameObject in Start, its first frame.
/// </summary>
public class DisableAtStart : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {

    }
}
