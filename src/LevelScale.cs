/*
 * Pops a TMP text's font size. SizePop aims the size above its starting value, Pop aims it back
 * after a short wait, and Update eases the font size toward the current target with scaled time.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class LevelScale : MonoBehaviour
{
    private TMP_Text text;

    private float defaultSize;
    private float targetSize;
    /// <summary>
    /// This stays zero until the first pop, so Update leaves the size unchanged before then.
    /// </summary>
    private float lerpSpeed;
    private Coroutine popRoutine;

    private void Start ()
    {
        text = GetComponent<TMP_Text>();
        defaultSize = text.fontSize;
		targetSize = defaultSize;
	}
	
	private void Update ()
    {
        text.fontSize = Mathf.Lerp(text.fontSize, targetSize, Time.deltaTime * lerpSpeed);
	}

    public void SizePop(float addSize, float sizeUpSpeed = 1, float sizeDownSpeed = 1)
    {
        // Any running pop is stopped and the target reset, so that a new call restarts the pop
        // from the default size.
        if (popRoutine != null)
            StopCoroutine(popRoutine);
        targetSize = defaultSize;
        popRoutine = StartCoroutine(Pop(addSize, sizeUpSpeed, sizeDownSpeed));
    }
    private IEnumerator Pop (float addSize, float sizeUpSpeed, float sizeDownSpeed)
    {
        targetSize = defaultSize + addSize;
        lerpSpeed = sizeUpSpeed;
        // Waits for the current frame's delta time times the up speed (0.016 s at speed 20 gives
        // 0.32 s), then eases back at the down speed.
        yield return new WaitForSeconds(Time.deltaTime * lerpSpeed);
        targetSize = defaultSize;
        lerpSpeed = sizeDownSpeed;
    }
}
