/*
 * Writes a string, int, float or Vector2 to the Unity console through print, with one overload per
 * value type.
 */
using UnityEngine;

public class DebugPrint : MonoBehaviour
{
    public void Print(string value)
    {
        print(value);
    }

    public void Print(int value)
    {
        print(value.ToString());
    }

    public void Print(float value)
    {
        print(value.ToString());
    }

    public void Print(Vector2 value)
    {
        print(value);
    }
}
