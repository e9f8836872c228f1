/*
 * Pays out a chest once, the first time an object whose root is tagged Player enters it: it counts
 * the chest, floats its score and plays sound 0.
 */
using UnityEngine;

public class Chest : MonoBehaviour
{
    public int score = 50;

    private bool opened;                                                        // Сундук открывается один раз

    void OnTriggerEnter(Collider other)
    {
        if (opened || !other.transform.root.CompareTag("Player"))
            return;

        opened = true;
        ScorePanel.inst.chestCounter++;
        GameManager.inst.chestAll++;
        GameManager.inst.GetComponent<ScoreFloating>().ShowScore(score, false);
        AudioManager.inst.PlaySound(0);
    }

    public void DestroyChest()
    {
        Destroy(gameObject);
    }
}
