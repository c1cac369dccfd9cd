using System;
using UnityEngine;

/// <summary>
/// Attribute for exposing properties for runtime editing from within the ingame console system.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ExposePropertyAttribute : Attribute {
}
