/*
 * Shows a floating "+N" label that moves from origin to target while fading out, adds N to the
 * round score, and drives a combo label. Each ShowScore raises comboCount by 0.1. Scaled scores
 * are multiplied by comboCount and refill hatred, which Update drains over time. While hatred is
 * positive the combo label shows; otherwise it hides and comboCount resets to 1.
 */
using EasyUIAnimator;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScoreFloating : MonoBehaviour {

    public RectTransform floatingScore;
    public RectTransform origin;
    public RectTransform target;
    [Space(10)]
    public float hatred;
    public GameObject comboTxt;
    public float comboCount;

    public int scoresInRoundInt;
    public Text scoresInRoundTxt;

    public float delay = 2f;

    // Use this for initialization
    void Start () {
	}

    public void ShowScore(int score, bool scale)
    {
        comboCount += 0.1f;

        int x;

        if (scale)
            x = Mathf.CeilToInt(score * comboCount);
        else
            x = score;
        floatingScore.GetComponent<Text>().text = " + " + x;
        floatingScore.gameObject.SetActive(true);
       UIAnimator.Move(floatingScore, UIAnimator.GetCenter(origin), UIAnimator.GetCenter(target), delay).Play();
       UIAnimator.FadeOut(floatingScore.GetComponent<Text>(), delay).Play();

        scoresInRoundInt += x;
        scoresInRoundTxt.text = "Scores: " + scoresInRoundInt;
        
        if (scale)
        {
            hatred = 1f;
            StartCoroutine(Scale());
        }

    }

    /// <summary>
    /// Pops the combo label toward 1.4x scale for 0.3 s, then back toward 1x for 0.3 s, changing
    /// scale by at most 5 units per second.
    /// </summary>
    IEnumerator Scale()
    {
        float elapsed = 0;
        while (elapsed < 0.3)
        {
            elapsed += Time.deltaTime;
            comboTxt.transform.localScale = Vector3.MoveTowards(comboTxt.transform.localScale,
                Vector3.one * 1.4f, Time.deltaTime * 5);

            yield return null;
        }
            elapsed = 0;
        while (elapsed < 0.3)
        {
            elapsed += Time.deltaTime;
            comboTxt.transform.localScale = Vector3.MoveTowards(comboTxt.transform.localScale,
                Vector3.one, Time.deltaTime * 5);

            yield return null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hatred > 0)
        {
            // deltaTime is already scaled and is multiplied by timeScale again. At timeScale 1, a
            // refill of 1 drains in about 6.7 s; at timeScale 0 it never drains.
            hatred -= Time.deltaTime * Time.timeScale * 0.15f;
            comboTxt.SetActive(true);
            // The first hit after a reset leaves comboCount near 1.1, so the label reads Rage;
            // later hits show the multiplier.
            if (comboCount > 1.1f)
                comboTxt.GetComponent<Text>().text = "Combo x" + comboCount.ToString("0.0");
            else
                comboTxt.GetComponent<Text>().text = "Rage";
        }
        else
        {
            comboTxt.SetActive(false);
            comboCount = 1;
        }
    }

}
