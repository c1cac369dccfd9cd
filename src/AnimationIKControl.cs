/*
 * Pushes two weights into Final IK components every frame. torchWeight drives the left-hand
 * effector's position and rotation weights, and grounderWeight drives the Grounder's weight.
 * Because Update reapplies the serialized fields, values passed to the public setters from
 * elsewhere are replaced on the next Update.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class AnimationIKControl : MonoBehaviour
{
    [SerializeField]
    FullBodyBipedIK characterFBIK;

    [SerializeField]
    Grounder characterGrounder;

    [SerializeField]
    float torchWeight = 0;

    [Header("Debugging")]
    [SerializeField]
    float grounderWeight = 1;

    /// <summary>
    /// Does nothing if no Grounder is assigned.
    /// </summary>
    public void setGrounderWeight(float value)
    {
        if (characterGrounder)
        {
            characterGrounder.weight = value;
        }
    }

    public void setTorchIKWeight(float value)
    {
        if (characterFBIK)
        {
            characterFBIK.solver.leftHandEffector.positionWeight = value;
            characterFBIK.solver.leftHandEffector.rotationWeight = value;
        }
    }

    // Update is called once per frame
    void Update()
    {
        setTorchIKWeight(torchWeight);
        setGrounderWeight(grounderWeight);
    }
}
