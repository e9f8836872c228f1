/*
 * Instantiates the saved car choice at the saved start point and hands it to the camera if one is
 * set. It hides the weapon switch button when there are fewer than two weapon lists.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

    public GameObject btnSwitch;

    public GameObject[] cars;

    public RCC_Camera cam;

    // Use this for initialization
	void Start () {
        int i = PlayerPrefs.GetInt("SavePoint", 0);
        GameObject car = Instantiate(cars[PlayerPrefs.GetInt("Car", 0)], GameManager.inst.startPoints[i].position, GameManager.inst.startPoints[i].rotation);
        if (cam)
        cam.playerCar = car.transform;
        if (FindObjectOfType<HWRWeaponSystem.WeaponController>().WeaponLists.Length < 2)
        {
            btnSwitch.SetActive(false);
        }
	}
	
	
}
