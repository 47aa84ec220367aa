/*
 * Fades a UI Image's color toward a target picked from the game state and copies the current color
 * into the overlay material's _BackgroundColor property every frame. Callers must run UpdateColor
 * whenever the state or the streak ratio changes. ChangeColor only sets the target, and Update
 * does the easing using unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundColor : MonoBehaviour
{
    public static BackgroundColor instance;

    [SerializeField] private Material overlayMaterial;
    public Color defaultColor, streakColor, pauseColor;
    private Color targetColor;
    private Image image;
    float changeSpeed;

    [SerializeField] private Gradient gameGradient;
    private Color gameColor;

    private void Awake()
    {
        if (instance == null) instance = this;
        image = GetComponent<Image>();
    }

    private void Update()
    {
        // The lerp factor is frame time times speed. At speed 10 and 60 fps, about a sixth of the
        // remaining gap closes each frame.
        image.color = Vector4.Lerp(image.color, targetColor, Time.unscaledDeltaTime * changeSpeed);
        
        overlayMaterial.SetColor("_BackgroundColor", image.color);
    }

    public void ChangeColor(Color color, float speed)
    {
        targetColor = color;
        changeSpeed = speed;
    }

    public void UpdateColor()
    {
        switch (GameLogic.gameState)
        {
            case GameState.MainMenu:
                ChangeColor(defaultColor, 10);
                break;
            case GameState.GamePlay:
                // In plain gameplay the color follows the streak: the gradient is sampled at
                // clicks / clicksForStreak, from 0 with no clicks up to 1 at a full streak.
                ChangeColor(GameColor(), 10);
                break;
            case GameState.GamePlayStreak:
                ChangeColor(streakColor, 10);
                break;
            case GameState.Pause:
                ChangeColor(pauseColor, 7);
                break;
        }
    }

    private Color GameColor()
    {
        return gameGradient.Evaluate(Cookie.clickStreakRatio);
    }
}
