/*
 * Defines the steam machine's button contract and its one concrete button. A button shows its
 * signed value as text, and each interact press while it is selected plays the given clip and adds
 * buttonValue to the meter, which starts the meter moving. isBroken changes only the label and the
 * material. Highlighting is handled by a SteamMachineColorChanger.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Dravotec.AV_Origin;

public abstract class SteamMachineBtList : MonoBehaviour
{
    public abstract void SelectedUpdate(AudioClip clip, AudioSource source);
    public abstract void OnUpdate();
    public abstract void SetSelected();
    public abstract void UnsetSelected();
}

public class SteamMachineButton : SteamMachineBtList
{
    public int buttonValue;
    public bool isBroken;
    public SteamMachineMeter steamMachineMeter;
    public SteamMachineColorChanger daButton;


    public Text text;
    public Material brokenMaterial;
    public Renderer buttonRenderer;
    void Start()
    {
        if (text != null)
        {
            // For example, 5 shows "+5", -3 shows "-3", 0 shows "+0", and a broken button shows
            // nothing.
            text.text = isBroken ? string.Empty : (buttonValue >= 0 ? "+" + buttonValue.ToString() : buttonValue.ToString());
        }
        if (isBroken && buttonRenderer != null)
        {
            // Also replaces the changer's standard material, so deselecting keeps the broken look.
            daButton.StandardMat = brokenMaterial;
            buttonRenderer.material = brokenMaterial;
        }
    }
    public override void OnUpdate()
    {
    }

	public override void SelectedUpdate(AudioClip clip, AudioSource source)
    {

        if (PuzzleInput.IsLimitedPuzzleInteract())
        {
            if (source != null && clip != null)
            {
                source.PlayOneShot(clip);
            }

            
            steamMachineMeter.startMove(buttonValue);
        }


    }

    public override void SetSelected()
    {
        daButton.SelectedChangeColor();
        
    }

    public override void UnsetSelected()
    {
        daButton.DeselectedChangeColor();
        
        
    }
}
