/*
 * Holds only settings for generating an input-names class; the attribute requires Rewired's
 * InputManager on the same object.
 */
using Rewired;
using UnityEngine;

[RequireComponent(typeof(InputManager))]
public class RewiredInputNamesGenerator : MonoBehaviour
{
    public string inputnameTargetDirectory = "Scripts/AV_Origin/Input/";
    public string inputnameTargetFilename = "InputNames.cs";
    public string generateNamespace = "Dravotec.AV_Origin";
    public string generateClassname = "InputNames";
}
