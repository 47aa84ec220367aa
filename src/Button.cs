/*
 * Gives a UI element hover and press feedback. Pointer events set a target scale and play a sound
 * through the shared AudioManager. Update eases the real scale toward that target with unscaled
 * time, so the effect still runs while paused. A click snaps straight back to the rest scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Button : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler
{
    private Vector3 defaultScale, targetScale;
    [SerializeField] float addHoverScale, addDownScale, lerpSpeed;

    void Start()
    {
        // The scale set in the scene is the rest size, and the hover and press offsets are added
        // to it.
        defaultScale = transform.localScale;
        targetScale = defaultScale;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        targetScale = new Vector3(defaultScale.x + addHoverScale, defaultScale.y + addHoverScale, defaultScale.z);

        AudioManager.instance.PlaySound(AudioManager.instance.buttonHoverSound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        targetScale = defaultScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        targetScale = new Vector3(defaultScale.x + addDownScale, defaultScale.y + addDownScale, defaultScale.z);

        AudioManager.instance.PlaySound(AudioManager.instance.buttonClickSound);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        transform.localScale = defaultScale;
        targetScale = defaultScale;
    }

    void Update()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.unscaledDeltaTime * lerpSpeed);
    }
}
