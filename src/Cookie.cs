/*
 * Handles clicks on the cookie. Each press squashes it, pulses the background pattern, plays a
 * crunch and advances a three-step bite cycle that spawns crumbs. Releasing a press scores outside
 * the main menu. In gameplay each press adds time to a decay timer, and reaching clicksForStreak
 * switches to the streak state. When the timer runs out, the count and ratio reset and the state
 * reverts.
 */
using UnityEngine;

public class Cookie : MonoBehaviour
{
    int biteCount;
    private CircleCollider2D cookieCollider;

    private Vector3 randomPoint, defaultSpriteScale, defaultScale;
    
    [SerializeField] private GameObject cookieSprite, bites, biteMasks1, biteMasks2, crumbPrefab, crumbContainer;

    [SerializeField] private float scaleLerpSpeed, newCookieScale;

    [SerializeField] private float timeBetweenClicks;
    [SerializeField] private int clicksForStreak;
    int clicks;
    bool startStreak, clicked;
    float timer;

    /// <summary>
    /// This is static so BackgroundColor can read it. It rises from 0 to 1 as clicks reach
    /// clicksForStreak.
    /// </summary>
    public static float clickStreakRatio;

    void Awake()
    {
        cookieCollider = GetComponent<CircleCollider2D>();
        defaultSpriteScale = cookieSprite.transform.localScale;
        defaultScale = transform.localScale;
    }

    void Update()
    {
        // OnMouseOver runs only over the collider, so a press dragged off the cookie is released here.
        if (clicked && Input.GetMouseButtonUp(0))
        {
            OnMouseOver();
        }

        cookieSprite.transform.localScale = Vector3.Lerp(cookieSprite.transform.localScale, defaultSpriteScale, Time.deltaTime * scaleLerpSpeed);

        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else if(timer <= 0 && clicks > 0)
        {
            clicks = 0;
            clickStreakRatio = 0;

            if (GameLogic.gameState == GameState.GamePlayStreak)
            {
                GameLogic.gameState = GameState.GamePlay;
                BackgroundPattern.instance.UpdateIcon();
            }

            BackgroundColor.instance.UpdateColor();
        }

        // The remaining streak time is capped at 1. For example, with timeBetweenClicks at 0.4,
        // three quick presses bank 1.2, which is cut to 1.
        timer = Mathf.Clamp(timer, 0, 1);
    }

    public void OnMouseOver()
    {
        if (GameLogic.gameState != GameState.Pause)
        {
            if (Input.GetMouseButtonDown(0))
            {
                clicked = true;
                // The cookie shrinks to 95% while held, and releasing the press restores its size.
                transform.localScale = defaultScale * 0.95f;
                BackgroundPattern.instance.PatternPop(1);

                Bite();
                AudioManager.instance.PlayRandomSound(AudioManager.instance.crunchSounds);

                if (GameLogic.gameState != GameState.MainMenu)
                { 
                    clicks++;
                    
                    // The float cast avoids integer division, which would stay at 0 until the
                    // streak. For example, 4 of 10 clicks gives 0.4.
                    clickStreakRatio = (float)clicks / clicksForStreak;

                    BackgroundColor.instance.UpdateColor();
                    
                    timer += timeBetweenClicks;

                    // The streak starts only on the exact click that reaches the threshold, and
                    // only from plain gameplay.
                    if (clicks == clicksForStreak)
                    {
                        if (GameLogic.gameState == GameState.GamePlay)
                        {
                            GameLogic.gameState = GameState.GamePlayStreak;
                            BackgroundPattern.instance.UpdateIcon();
                            AudioManager.instance.PlaySound(AudioManager.instance.fireSound);
                        }
                    }
                }
            }

            if (Input.GetMouseButtonUp(0) && clicked)
            {
                clicked = false;
                transform.localScale = defaultScale;

                if (GameLogic.gameState != GameState.MainMenu)
                {
                    // Points are scored on releasing a press on the cookie, not on the press.
                    The.gameLogic.GetPoints();
                }
            }
        }
    }

    private void Bite()
    {
        biteCount += 1;
        
        switch (biteCount)
        {
            case 1:
                // A random spin on the first bite places the bite marks somewhere new in each
                // cycle.
                bites.transform.Rotate(Vector3.forward, Random.Range(0, 360));
                InstantiateCrumbs(biteMasks1.transform.position);
                biteMasks1.SetActive(true);

                break;

            case 2:
                InstantiateCrumbs(biteMasks2.transform.position);
                biteMasks2.SetActive(true);

                break;

            case 3:
                InstantiateCrumbs(transform.position);
                biteMasks1.SetActive(false);
                biteMasks2.SetActive(false);
                // The third bite clears the marks and sets the sprite to newCookieScale, and
                // Update eases it back to its default, so a fresh cookie grows in.
                cookieSprite.transform.localScale = Vector3.one * newCookieScale;
                biteCount = 0;

                break;
        }
    }

    void InstantiateCrumbs(Vector3 position)
    {
        GameObject crumbs = Instantiate(crumbPrefab, position, Quaternion.identity, crumbContainer.transform);
        // Crumbs copy the sprite's current scale so they match a cookie that is still growing
        // back.
        crumbs.transform.localScale = cookieSprite.transform.localScale;
    }
}
