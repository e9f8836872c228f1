/*
 * Slides and fades a UI element in each time it is enabled. After a real-time delay, it moves from
 * the start marker to the end marker while alpha rises from 0 to 1, at speed units per second of
 * unscaled time. Disabling cancels the pending coroutine and resets position and alpha, so the
 * next enable replays the animation.
 */
using UnityEngine;
using System.Collections;

namespace MyAnim
{
    public class AnimatedButton : MonoBehaviour
    {
        private CanvasGroup cg;
        public RectTransform startMarker;
        public RectTransform endMarker;

        public float delay;
        public float speed = 1.0F;

        private bool moved;
        private float startTime;
        private float journeyLength;
        // Use this for initialization
        void Awake()
        {
            cg = GetComponent<CanvasGroup>();
            transform.localPosition = startMarker.localPosition;
            cg.alpha = 0;
        }
        void OnDisable()
        {
            if (move != null)
                StopCoroutine(move);
            moved = false;
            transform.localPosition = startMarker.localPosition;
            cg.alpha = 0;
        }

        private IEnumerator move;
        void OnEnable()
        {
            move = Move();
            StartCoroutine(move);
        }

        // Update is called once per frame
        void Update()
        {
            if (moved)
            {
                float distCovered = (Time.unscaledTime - startTime) * speed;
                // fracJourney keeps growing past 1, but Vector3.Lerp clamps it. The position
                // therefore lands exactly on the end marker, and the equality check below stops
                // the motion. With markers 100 apart and speed 200, this takes 0.5 s.
                float fracJourney = distCovered / journeyLength;
                transform.localPosition = Vector3.Lerp(startMarker.localPosition, endMarker.localPosition, fracJourney);
                cg.alpha = Mathf.Lerp(0, 1, fracJourney);
                if (transform.localPosition == endMarker.localPosition)
                    moved = false;
            }
        }

        IEnumerator Move()
        {
            yield return new WaitForSecondsRealtime(delay);
            moved = true;
            startTime = Time.unscaledTime;
            journeyLength = Vector3.Distance(startMarker.localPosition, endMarker.localPosition);
        }
    }
}
