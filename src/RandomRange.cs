/*
 * Serializable min–max pair that returns a random float between the two bounds; both default to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomRange
{
    public float minValue = 1;
    public float maxValue = 1;

    public float GetRandomValue()
    {
        return UnityEngine.Random.Range(minValue, maxValue);
    }
}
