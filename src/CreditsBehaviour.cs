/*
 * Scrolls a credits panel upward once StartCredits is called and raises start and end events. It
 * deactivates its own GameObject when the panel has moved past its own height or when EndCredits
 * is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CreditsBehaviour : MonoBehaviour
{
    [SerializeField]
    private RectTransform creditsScroll;

    [SerializeField]
    private float scrollSpeed;

    [SerializeField]
    private float startOffset;

    private bool creditsStarted = false;

    public event EventHandler CreditsStartedEvent;
    public event EventHandler CreditsEndedEvent;
    
	// Use this for initialization
	void Awake ()
    {
        if (creditsScroll == null)
        {
            throw new ArgumentNullException("creditsScroll");
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (creditsStarted)
        {
            creditsScroll.transform.localPosition += new Vector3(0.0f, Time.deltaTime * scrollSpeed, 0.0f);
            // Worked example: with startOffset -600, a height of 2000 and scrollSpeed 50, the
            // credits end after (2000 + 600) / 50 = 52 seconds.
            if (creditsScroll.transform.localPosition.y > creditsScroll.rect.height)
            {
                OnEndedCredits();
            }
        }
	}

    public void StartCredits()
    {
        Debug.Log("START");
        creditsScroll.transform.localPosition = new Vector3(0.0f, startOffset, 0.0f);
        creditsStarted = true;
        // Because this activates the object, another object can start the credits while this one
        // is hidden.
        this.gameObject.SetActive(true);
        EventHelper.RaiseEvent(this, CreditsStartedEvent);
    }

    public void EndCredits()
    {
        OnEndedCredits();
    }

    private void OnEndedCredits()
    {
        Debug.Log("END");
        // Deactivating the object is what stops Update; creditsStarted is left true.
        this.gameObject.SetActive(false);
        EventHelper.RaiseEvent(this, CreditsEndedEvent);
    }
}
