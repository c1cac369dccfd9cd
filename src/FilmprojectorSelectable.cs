/*
 * Abstract base for a selectable element of the film projector panel. The puzzle moves the
 * selection through the four neighbour properties, where null means there is no neighbour that
 * way. It calls SelectNext to switch state and reads FuseState to check answers.
 */
using UnityEngine;

public abstract class FilmprojectorSelectable : MonoBehaviour
{

    public abstract void OnUpdate();

    /// <summary>
    /// this method selects the next state
    /// </summary>
    public abstract void SelectNext();

    public abstract void SetSelected();
    public abstract void UnsetSelected();
    public abstract void SelectedUpdate();

    #region GetterSetter



    public abstract FilmprojectorSelectable LeftArr
    {
        get;
    }

    public abstract FilmprojectorSelectable RightArr
    {
        get;
    }

    public abstract FilmprojectorSelectable UpArr
    {
        get;
    }

    public abstract FilmprojectorSelectable DownArr
    {
        get;
    }

    public abstract FilmprojectorFuse.FUSE_STATE FuseState
    {
        get;
    }

    #endregion

}
