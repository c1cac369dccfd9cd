/*
 * Shows one dialog at a time, and counts as open exactly while its GameObject is active; Open and
 * Close each throw when called in the wrong state. Open fills a pool of button instances from the
 * DialogInfo, sets the title and message, saves and clears the event-system selection, then
 * activates the window. Close restores that selection, deactivates the window and runs the
 * callbacks. While open, Update reselects the first button if none is selected.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EventSystemHelper = UnityEngine.EventSystems.EventSystem;

public class DialogWindowBehaviour : MonoBehaviour
{
    [SerializeField]
    private DialogWindowButtonBehaviour dialogButtonPrefab;
    [SerializeField]
    private Transform buttonParent;

    [SerializeField]
    private LocalizedText titleText;
    [SerializeField]
    private LocalizedText messageText;

    private DialogInfo dialogInfo;
    /// <summary>
    /// The button pool only grows; entries beyond the current dialog's count are disabled rather
    /// than destroyed.
    /// </summary>
    private List<IDialogWindowButton> instantiatedButtons = new List<IDialogWindowButton>();
    private GameObject cachedSelectedGameObject;

    public event ContextEventHandler<DialogWindowBehaviour> OnPreDialogWindowOpenedEvent;
    public event ContextEventHandler<DialogWindowBehaviour> OnDialogWindowOpenedEvent;
    public event ContextEventHandler<DialogWindowBehaviour> OnDialogWindowClosededEvent;

    public bool IsOpen { get { return gameObject.activeSelf; } }

    private void Awake()
    {
        
    }

    public void Open(DialogInfo dialogInfo)
    {
        if (IsOpen)
            throw new InvalidOperationException("Unable to open DialogWindow when IsOpen is true.");

        EventHelper.RaiseEvent(this, OnPreDialogWindowOpenedEvent);

        // These three steps depend on their order: creation ensures at least Buttons.Count
        // instances, enabling hides the rest, and configuring walks the pool in step with the map.
        InstatiateButtons(dialogInfo.Buttons.Count);
        EnableButtons(dialogInfo.Buttons.Count);
        ConfigureButtons(dialogInfo);

        this.dialogInfo = dialogInfo;

        if(titleText != null)
        {
            titleText.SetLocalization(dialogInfo.Title);
        }

        if(messageText != null)
        {
            messageText.SetLocalization(dialogInfo.Message);
        }

        if (EventSystemHelper.current != null)
        {
            cachedSelectedGameObject = EventSystemHelper.current.currentSelectedGameObject;
            EventSystemHelper.current.SetSelectedGameObject(null);

            if (dialogInfo.Buttons.Count > 0)
            {
                // While the window is inactive, a button inside it cannot be selected. Select
                // therefore only flags the button, and it selects itself in OnEnable once
                // SetActive below activates it.
                instantiatedButtons[0].Select();
            }
        }

        gameObject.SetActive(true);
        EventHelper.RaiseEvent(this, OnDialogWindowOpenedEvent);
    }

    public void Close()
    {
        if (!IsOpen)
            throw new InvalidOperationException("Unable to close DialogWindow when IsOpen is false.");

        if (EventSystemHelper.current != null)
        {
            EventSystemHelper.current.SetSelectedGameObject(cachedSelectedGameObject);
        }

        gameObject.SetActive(false);

        // This runs after deactivation, so the callback may open another dialog without Open
        // throwing.
        if (dialogInfo.OnDialogClosed != null)
            dialogInfo.OnDialogClosed();

        EventHelper.RaiseEvent(this, OnDialogWindowClosededEvent);
    }

    private void Update()
    {
        //Ensure an element is always selected
        if(IsOpen)
        {
            bool isAnythingSelected = false;
            for(int i = 0; i < instantiatedButtons.Count; i++)
            {
                if (instantiatedButtons[i].IsSelected)
                {
                    isAnythingSelected = true;
                    break;
                }
            }

            // When the pool holds buttons but the dialog uses none, the first button is inactive
            // and Select only flags it.
            if(! isAnythingSelected && instantiatedButtons.Count > 0)
            {
                instantiatedButtons[0].Select();
            }
        }
    }

    private void InstatiateButtons(int buttonCount)
    {
        // The loop starts at the pool size, so only the shortfall is made: with 2 pooled and 3
        // needed, one is instantiated.
        for (int i = instantiatedButtons.Count; i < buttonCount; i++)
        {
            var instButton = Instantiate(dialogButtonPrefab);
            instButton.transform.SetParent(buttonParent);
            instButton.transform.localPosition = Vector3.zero;
            instButton.transform.localRotation = Quaternion.identity;
            instButton.transform.localScale = Vector3.one;
            instantiatedButtons.Add(instButton);
        }
    }

    private void EnableButtons(int buttonCount)
    {
        for (int i = 0; i < instantiatedButtons.Count; i++)
        {
            instantiatedButtons[i].SetEnabled(i < buttonCount);
        }
    }

    private void ConfigureButtons(DialogInfo dialogInfo)
    {
        var enumerator = instantiatedButtons.GetEnumerator();
        // The first MoveNext puts the enumerator on pool entry 0, and the pool has at least as
        // many entries as the map, so Current is valid for every button.
        enumerator.MoveNext();
        foreach(var buttonInfo in dialogInfo.Buttons)
        {
            // This copy is captured by the click lambda so each button keeps its own entry.
            var buttonInfoClone = buttonInfo;
            enumerator.Current.SetText(buttonInfoClone.Key);
            enumerator.Current.SetAction(() => 
                { 
                    // Close runs first, so the dialog's close callback and closed event both
                    // happen before the button's own action.
                    Close(); 
                    if(buttonInfoClone.Value != null) 
                        buttonInfoClone.Value();
                });
            enumerator.MoveNext();
        }
    }
}
