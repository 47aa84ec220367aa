/*
 * Static slots for the game logic and UI objects; GameLogic fills its slot in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class The : MonoBehaviour
{
    public static GameLogic gameLogic;
    public static GameUI gameUI;
}
