// Stand-in for the RCC car physics package (not the package): the car's engine and the follow
// camera's target.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning = true;

    public void KillEngine()
    {
        engineRunning = false;
    }
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}
