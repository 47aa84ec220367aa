/*
 * A static score that persists across scene loads, plus the points earned per click.
 */
using UnityEngine;

public class Var : MonoBehaviour
{
    public static int score = 0;
    public const int scorePerClick = 1;
}
