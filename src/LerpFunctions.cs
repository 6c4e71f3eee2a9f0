/*
 * Static coroutine helpers that animate a Transform's local position, scale or Euler angles, an
 * AudioSource's volume, an Image's alpha, or a number shown in a Text over successive frames. Each
 * one yields null once per frame, so it must be started as a coroutine and advances by
 * Time.deltaTime or Time.time. Most keep a ratio that grows by deltaTime divided by the duration,
 * lerp from the value captured at the start toward the target, and stop once the current value is
 * within a tolerance of the target. The methods share no state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LerpFunctions : MonoBehaviour
{
    public static IEnumerator lerpByTime(Transform objectToMove, Vector3 targetPos, float time, float accuracy = 5)
    {
        float ratio = 0;
        // With time 0.5 the multiplier is 2, so ratio reaches 1 after about 0.5 seconds; Lerp
        // clamps any overshoot, so the last frame lands exactly on the target.
        float multiplier = (1 / time);
        Vector3 startPos = objectToMove.localPosition;

        // The loop exits as soon as the distance is at most accuracy (5 by default), which can
        // leave the object short of targetPos by up to that amount.
        while (Vector3.Distance(objectToMove.localPosition, targetPos) > accuracy)
        {
            ratio += Time.deltaTime * multiplier;

            objectToMove.localPosition = Vector3.Lerp(startPos, targetPos, ratio);
            yield return null;
        }
    }
    public static IEnumerator moveXByTime(Transform objectToMove, float targetX, float time, float accuracy = 1)
    {
        float ratio = 0;
        float multiplier = (1 / time);
        float startX = objectToMove.localPosition.x;

        while (Mathf.Abs(objectToMove.localPosition.x - targetX) > accuracy)
        {
            ratio += Time.deltaTime * multiplier;
           // Only x is interpolated; y and z are reread each frame, so changes made elsewhere to
           // those axes are kept.
           objectToMove.localPosition = new Vector3( Mathf.Lerp(startX,   targetX,   ratio),  objectToMove.localPosition.y,   objectToMove.localPosition.z);
            yield return null;
        }
    }
    public static IEnumerator smoothMoveByTime(Transform objectToMove, Vector3 end_pos, float time)
    {
        float startime = Time.time;
        float speed = 1 / time;
        Vector3 start_pos = objectToMove.localPosition;
        // Direction is the full offset, so with move at 0.5 the object sits halfway between
        // start_pos and end_pos.
        Vector3 direction = end_pos - objectToMove.localPosition;
        // Stops either on reaching end_pos exactly or once elapsed time times speed reaches 1; the
        // object is then placed at end_pos.
        while (objectToMove.transform.localPosition != end_pos && (Time.time - startime) * speed < 1)
        {
            // Lerp from 0 to 1 only clamps the elapsed fraction to the range 0 to 1.
            float move = Mathf.Lerp(0, 1, ((Time.time - startime)) * speed);
            Debug.Log("Move = " + move);
            objectToMove.localPosition = start_pos + direction * move;
            yield return null;
        }
        objectToMove.localPosition = end_pos;
    }



    public static IEnumerator Move_Routine(Transform transform, Vector3 to, float time)
    {
        float t = 0;
        float mn = 1 / time;
        Vector3 from = transform.localPosition;
        while (t < 1)
        {
            t += Time.deltaTime * mn;
            // SmoothStep applied twice gives a stronger ease in and out; it clamps t, so a t above
            // 1 on the last frame still yields exactly `to`.
            transform.localPosition = Vector3.Lerp(from, to, Mathf.SmoothStep(0, 1, Mathf.SmoothStep(0, 1, t)));
            yield return null;
        }
    }

    public static IEnumerator smoothMove(Transform objectToMove, Vector3 targetPos, float speed, float accuracy = 1)
    {
        while (Vector3.Distance(objectToMove.localPosition, targetPos) > accuracy)
        {
            // Each frame covers a fixed fraction of the remaining distance, for example 10% with
            // speed 0.1. The approach is therefore frame-rate dependent and never exact, so only
            // the accuracy check ends it.
            objectToMove.localPosition = Vector3.Lerp(objectToMove.localPosition, targetPos, speed);
            yield return null;
        }
    }
    public static IEnumerator smoothFloat(AudioSource source, float end, float time)
    {
        float ratio = 0;
        float multiplier = 1 / time;
        float beg = source.volume;


        // The loop ends once the volume is within 0.01 of end.
        while (Mathf.Abs(end - source.volume) > 0.01f)
        {
            ratio += Time.deltaTime * multiplier;

            source.volume = Mathf.Lerp(beg, end, ratio);
            yield return null;
        }
    }
    public static IEnumerator scaleByTime(Transform objectToScale, Vector3 targetScale, float time, float accuracy = 0.01f)
    {
        float ratio = 0;
        float multiplier = (1 / time);
        Vector3 startScale = objectToScale.localScale;

        while (Vector3.Distance(objectToScale.localScale, targetScale) > accuracy)
        {
            ratio += Time.deltaTime * multiplier;

            objectToScale.localScale = Vector3.Lerp(startScale, targetScale, ratio);
            yield return null;
        }
    }
    public static IEnumerator rotateByTime(Transform objectToRotate, Vector3 targetRotate, float time, float accuracy = 0.05f)
    {
        float ratio = 0;
        float multiplier = (1 / time);
        Vector3 startRotate = objectToRotate.eulerAngles;

        while (Vector3.Distance(objectToRotate.eulerAngles, targetRotate) > accuracy)
        {
            ratio += Time.deltaTime * multiplier;
            objectToRotate.eulerAngles = Vector3.Lerp(startRotate, targetRotate, ratio);
            yield return null;
        }
    }

    public static IEnumerator alphaToZero(Image s, float time)
    {
        float ratio = 0;
        float multiplier = (1 / time);

        Color startColor = s.color;

        // Alpha reaches exactly 0 once ratio passes 1 because Lerp clamps. RGB is read from the
        // current color, so only alpha changes.
        while (s.color.a > 0)
        {
            ratio += Time.deltaTime * multiplier;

            s.color = new Color(s.color.r, s.color.g, s.color.b, Mathf.Lerp(startColor.a, 0, ratio));
            yield return null;
        }


    }
    public static IEnumerator alphaToOne(Image s, float time)
    {
        float ratio = 0;
        float multiplier = (1 / time);

        Color startColor = s.color;

        while (s.color.a < 1)
        {
            ratio += Time.deltaTime * multiplier;

            s.color = new Color(s.color.r, s.color.g, s.color.b, Mathf.Lerp(startColor.a, 1, ratio));
            yield return null;
        }


    }

    public static IEnumerator fromAlphaToAlpha(Image s,float from, float to, float time)
    {
        Debug.Log("from alpha to alpha");
        float ratio = 0;
        float multiplier = (1 / time);

            // Alpha starts from the `from` argument rather than the image's current alpha, so it
            // may jump on the first frame.
            while (Mathf.Abs(s.color.a - to)> 0.01f)
            {
                ratio += Time.deltaTime * multiplier;

             s.color = new Color(s.color.r,s.color.g,s.color.b,  Mathf.Lerp(from, to, ratio)) ;
            yield return null;
        }


    }

    /// <summary>
    /// Each frame moves by a tenth of the remaining gap plus 1. From 0 to 100 the value goes 11,
    /// then 20, and so on, so steps shrink as the gap closes.
    /// </summary>
    public static IEnumerator smoothNumberChange(GameObject t,int from, int to, int speed) // changes number, from to to.
    {
        while (Mathf.Abs(to - from) > 0)
        {
            if (from > to)
            {
                from = from - Mathf.Abs(to - from) / 10 - 1;
            }
            else
            {
                from = from + Mathf.Abs(to - from) / 10 + 1;
            }

            // A gap below 2 snaps straight to the target, ending the loop on the next check.
            if (Mathf.Abs(to - from) < 2)
            {
                from = to;
            }


            t.GetComponent<Text>().text = from.ToString();

            yield return null;

        }
    }
}
