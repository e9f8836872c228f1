/*
 * When the player's root enters, sector id is cleared and logged to analytics, but only if it
 * exceeds the saved save point.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class TriggerSector : MonoBehaviour {

    public int id;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.CompareTag("Player") && id > PlayerPrefs.GetInt("SavePoint", 0))
        {
            GameManager.inst.SectorClear(id);
            Analytics.CustomEvent("Sector_" + id + "_Clear");

        }
    }
}
