/*
 * Pops an object's scale. ScalePop aims it at a uniform scale, the coroutine switches the target
 * back to the start scale after a short wait, and Update eases toward the target with scaled time,
 * so pops hold still while the game is paused.
 */
using UnityEngine;
using System.Collections;

public class ScoreScale : MonoBehaviour
{
    private Vector3 defaultScale;
    private Vector3 targetScale;
    private float lerpSpeed;
    private Coroutine popRoutine;

    private void Start()
    {
        defaultScale = transform.localScale;
        targetScale = defaultScale;
    }

    private void Update()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * lerpSpeed);
    }

    public void ScalePop(float scale, float scaleUpSpeed = 1, float scaleDownSpeed = 1)
    {
        if (popRoutine != null)
            StopCoroutine(popRoutine);
        targetScale = defaultScale;
        popRoutine = StartCoroutine(Pop(scale, scaleUpSpeed, scaleDownSpeed));
    }
    private IEnumerator Pop(float scale, float scaleUpSpeed, float scaleDownSpeed)
    {
        // Z becomes 0 here. For example, ScalePop(1.3f, 15, 5) aims at (1.3, 1.3, 0) at speed 15,
        // then returns at speed 5.
        targetScale = new Vector3(scale, scale, 0f);
        lerpSpeed = scaleUpSpeed;
        yield return new WaitForSeconds(Time.deltaTime * lerpSpeed);
        targetScale = defaultScale;
        lerpSpeed = scaleDownSpeed;
    }
}
