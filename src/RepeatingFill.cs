/*
 * Scrolls a UI rect downward at moveSpeed units per second of unscaled time, so it keeps moving
 * while paused. Once it has moved half its height, it snaps back to its start.
 */
using UnityEngine;

public class RepeatingFill : MonoBehaviour
{
    [SerializeField] private float moveSpeed;
    private RectTransform fillRect;
    private float startPosY;
    private float repeatHeight;

    private void Awake()
    {
        fillRect = GetComponent<RectTransform>();
    }
    private void Start()
    {
        // Forces a layout pass so that sizeDelta is current before it is read. A height of 200
        // makes it reset once it falls below startPosY - 100.
        Canvas.ForceUpdateCanvases();
        startPosY = fillRect.localPosition.y;
        repeatHeight = fillRect.sizeDelta.y / 2;
    }

    private void Update()
    {
        fillRect.localPosition = new Vector2(fillRect.localPosition.x, fillRect.localPosition.y - moveSpeed * Time.unscaledDeltaTime);   
        if(fillRect.localPosition.y < startPosY - repeatHeight)
        {
            fillRect.localPosition = new Vector2(fillRect.localPosition.x, startPosY);
        }
    }
}
