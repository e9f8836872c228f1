using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the current sector populated: humans up to AIContoller.maxHumans and skeletons up to
/// maxSkeletons while createHumans is on, one crawler while createCrawler is on.
/// </summary>
public class CreateAI : MonoBehaviour
{
    public static CreateAI inst;

    public GameObject human;
    public GameObject skeleton;
    public GameObject crawler;

    public bool createHumans = true;
    public bool createCrawler;

    private List<GameObject> skeletons = new List<GameObject>();
    private GameObject crawlerObj;

    void Awake()
    {
        inst = this;
    }

    void Update()
    {
        AIContoller ai = AIContoller.manager;
        if (createHumans)
        {
            while (ai.currentHumans < ai.maxHumans)
            {
                Spawn(human);
                ai.currentHumans++;
            }

            skeletons.RemoveAll(s => !s);
            while (skeletons.Count < ai.maxSkeletons)
                skeletons.Add(Spawn(skeleton));
        }

        if (createCrawler && !crawlerObj)
            crawlerObj = Spawn(crawler);
    }

    // Случайная точка текущего сектора в пределах её радиуса
    GameObject Spawn(GameObject prefab)
    {
        Sector sec = GameManager.inst.sectors[GameManager.inst.sectorID];
        int i = Random.Range(0, sec.points.Count);
        float angle = Random.value * 360f;
        Vector3 offset = Quaternion.Euler(0, angle, 0) * Vector3.forward * (Random.value * sec.radius[i]);
        return Instantiate(prefab, sec.points[i].position + offset, Quaternion.Euler(0, angle, 0));
    }
}
