/*
 * Fills the end-of-sector summary from the current sector, the round score held by ScoreFloating,
 * the saved total, and the kill and chest counters. It then resets both counters for the next
 * sector. Awake publishes the instance through the static inst.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour {

    [HideInInspector]
    public int zombieCounter = 0;
    [HideInInspector]
    public int chestCounter = 0;

    public Text sector;
    public Text score;
    public Text totalScore;
    public Text killed;
    public Text chests;
    int[] chestsInLvl = new int[10] {1, 2, 1, 1, 1, 1, 3, 1, 0, 1};
    private ScoreFloating sf;
    public static ScorePanel inst;

    void Awake() {
        inst = this;
        sf = GetComponent<ScoreFloating>();
    }

     public void ScoreUpdate()
     {
         sector.text = "Sector " + (GameManager.inst.sectorID + 1) + " passed";
         score.text = sf.scoresInRoundInt.ToString();
         totalScore.text = PlayerPrefs.GetInt("Score", 0).ToString();
         killed.text = zombieCounter.ToString();
         zombieCounter = 0;
         // chestsInLvl holds the chest total for each sector, indexed by sectorID, so sectorID
         // must be in the range 0 to 9.
         chests.text = chestCounter + " of " + chestsInLvl[GameManager.inst.sectorID];
         chestCounter = 0;
     }

}
