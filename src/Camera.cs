/*
 * Keeps one camera object alive across scene loads and destroys any later copy.
 */
using UnityEngine;

public class Camera : MonoBehaviour
{
    public static Camera instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
