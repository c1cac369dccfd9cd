/*
 * Wraps a UI Button as a pooled dialog button: the window sets its label, click action and active
 * state. Select waits until the button is active before selecting it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EventSystemHelper = UnityEngine.EventSystems.EventSystem;

public class DialogWindowButtonBehaviour : MonoBehaviour, IDialogWindowButton
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private LocalizedText text;

    private bool selectOnEnable = false;
    private System.Action currentAction;

    public bool IsSelected { get { return EventSystemHelper.current.currentSelectedGameObject == button.gameObject; } }

	// Use this for initialization
	void Awake ()
    {
        
	}

	void OnEnable ()
    {
        // The listener exists only while the button is enabled: it is added here and removed in
        // OnDisable, so repeated enable cycles never stack it.
        button.onClick.AddListener(OnButtonClick);
        if (selectOnEnable)
        {
            button.Select();
            selectOnEnable = false;
        }
	}

    void OnDisable()
    {
        button.onClick.RemoveListener(OnButtonClick);
    }
    
    public void SetText(IString text)
    {
        this.text.SetLocalization(text);
    }

    public void SetAction(System.Action buttonAction)
    {
        currentAction = buttonAction;
    }

    public void SetEnabled(bool enabled)
    {
        gameObject.SetActive(enabled);
    }

    public void Select()
    {
        if (isActiveAndEnabled)
        {
            button.Select();
        }
        else
        {
            // This flag is consumed by the next OnEnable, which selects the button and clears it.
            selectOnEnable = true;
        }
    }

    private void OnButtonClick()
    {
        if (currentAction != null)
        {
            currentAction();
        }
    }
}
