/*
 * Turns a screen point into a world point through the main camera.
 */
using UnityEngine;

public static class ConverScreenToWorldPoint
{
    public static Vector2 ScreenToWorldPoint(Vector2 screenPoint)
    {
        return Camera.main.ScreenToWorldPoint(screenPoint);
    }
}
