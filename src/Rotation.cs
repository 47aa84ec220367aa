/*
 * Spins the object around z at rotationSpeed degrees per second of scaled time, and stops while
 * paused.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    [SerializeField] float rotationSpeed = 25;

    void Update()
    {
        if (GameLogic.gameState != GameState.Pause)
        {
            this.transform.Rotate(new Vector3(0f, 0f, rotationSpeed * Time.deltaTime));
        }
    }
}
