/*
 * Start button handler that sets the gameplay state, updates the background gradients and loads
 * scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void StartGame()
    {
        GameLogic.gameState = GameState.GamePlay;
        BackgroundPattern.instance.UpdateGradients();
        SceneManager.LoadScene(1);
    }
}
