/*
 * Ends the game, once only, when the player enters this trigger. It kills the engine, ramps
 * timeScale down over about half a real second, then calls GameManager's Death.
 */
using UnityEngine;
using System.Collections;

public class WaterDeath : MonoBehaviour {

    bool gameOver;

    void OnTriggerEnter(Collider other)
    {
		if (other.CompareTag("Player") && !gameOver)
        {
            gameOver = true;
            StartCoroutine(GameOver());
        }
    }

    IEnumerator GameOver()
    {
        FindObjectOfType<RCC_CarControllerV3>().KillEngine();

        float time = Time.realtimeSinceStartup;
        float needTime = time + 0.5f;
        while (time < needTime)
        {
            //decay
            time += Time.unscaledDeltaTime;
            // timeScale moves by twice the unscaled frame time, so from 1 it reaches 0 in 0.5 s,
            // matching the loop's length.
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0, Time.unscaledDeltaTime * 2);

            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        FindObjectOfType<GameManager>().Death();
    }

}
