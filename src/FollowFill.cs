/*
 * Makes this rect's right anchor trail another fill rect's anchor, easing toward it each frame
 * with unscaled time. Only anchorMax.x moves. When this rect is ahead of the fill, it closes in
 * speedMultiplier times faster.
 */
using UnityEngine;

public class FollowFill : MonoBehaviour
{
    RectTransform thisRect;
    [SerializeField] RectTransform fillRect;

    [SerializeField] float fillSpeed, speedMultiplier;
    private float speedMult;

    void Start()
    {
        thisRect = GetComponent<RectTransform>();
    }

    void Update()
    {
        Vector2 from = new Vector2(thisRect.anchorMax.x, thisRect.anchorMax.y);
        Vector2 to = new Vector2(fillRect.anchorMax.x, thisRect.anchorMax.y);

        thisRect.anchorMax = Vector2.Lerp(from, to, Time.unscaledDeltaTime * (fillSpeed * speedMult));

        if (to.x < thisRect.anchorMax.x)
        {
            speedMult = speedMultiplier;
        }
        else
            speedMult = 1;
    }
}
