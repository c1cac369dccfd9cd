/*
 * Tags a gem object with one of four colours.
 */
using UnityEngine;

public class GemPuzzleGem : MonoBehaviour {

    public enum GemColor
    {
        Red,
        Blue,
        Green,
        Yellow
    }

    public GemColor Colour;
    
}
