/*
 * Holds the current game state in a static field seeded from the inspector value. It registers
 * itself in The on Awake. Scoring adds the per-click points and then refreshes the score display.
 */
using UnityEngine;

public enum GameState { MainMenu, GamePlay, GamePlayStreak, Pause }

public class GameLogic : MonoBehaviour
{
    public static GameState gameState;
    [SerializeField] private GameState currentState;

    void Awake()
    {
        The.gameLogic = this;
        gameState = currentState;
    }

    public void GetPoints()
    {
        Var.score += Var.scorePerClick;

        The.gameUI.UpdateScore();
    }
}
