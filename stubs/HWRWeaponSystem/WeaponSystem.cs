// Stand-in for the HWR weapon system package (not the package): a car's launchers, their
// crosshairs and the object pool.
using UnityEngine;

namespace HWRWeaponSystem
{
    public class WeaponLauncher : MonoBehaviour
    {
        public bool ShowCrosshair = true;
    }

    public class WeaponController : MonoBehaviour
    {
        public WeaponLauncher[] WeaponLists;
    }

    public class ObjectPool
    {
        /// <summary>Makes number inactive copies of the prefab, ready for reuse.</summary>
        public void CreateUsedObject(GameObject prefab, int number)
        {
            for (int i = 0; i < number; i++)
                Object.Instantiate(prefab).SetActive(false);
        }
    }

    public static class WeaponSystem
    {
        public static readonly ObjectPool Pool = new ObjectPool();
    }
}
