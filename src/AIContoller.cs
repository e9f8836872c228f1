using UnityEngine;

public class AIContoller : MonoBehaviour
{
    public static AIContoller manager;

    public int maxHumans;                                                       // Сколько людей может жить одновременно
    public int maxSkeletons;                                                    // Сколько скелетов может жить одновременно
    public int currentHumans;                                                   // Сколько людей живо сейчас

    void Awake()
    {
        manager = this;
    }
}
