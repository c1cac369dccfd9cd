/// <summary>
/// Base class for creating more specific event like behaviours
/// </summary>
public abstract class TriggerCondition : ICondition
{
    private bool triggerEnabled;

    public TriggerCondition()
    {
        // triggerEnabled still holds false here, so the setter sees no change and neither hook
        // runs; a new trigger starts disabled.
        TriggerEnabled = triggerEnabled;
    }

    public bool Triggered { get; private set; }

    public bool TriggerEnabled
    {
        get
        {
            return triggerEnabled;
        }
        set
        {
            // The hooks run only on a real change, and by default both of them clear Triggered.
            if (triggerEnabled != value)
            {
                triggerEnabled = value;
                if (value)
                    OnTriggerEnabled();
                else
                    OnTriggerDisabled();
            }
        }
    }

    public bool Passes
    {
        get
        {
            return Triggered;
        }
    }

    public void ResetTrigger()
    {
        Triggered = false;
    }

    protected void Trigger()
    {
        // A trigger raised while disabled is dropped, not queued.
        if (TriggerEnabled)
            Triggered = true;
    }

    protected virtual void OnTriggerEnabled()
    {
        ResetTrigger();
    }

    protected virtual void OnTriggerDisabled()
    {
        ResetTrigger();
    }
}
