/*
 * Freezes or resumes scaled game time by setting Time.timeScale to 0 or 1.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{

    public void FreezeGame()
    {
        Time.timeScale = 0f;
    }
    public void UnfreezeGame()
    {
        Time.timeScale = 1f;
    }
}
