using UnityEngine.EventSystems;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Implementations read the setting's value when initialized and forward submit and left/right
    /// navigation from the Unity event system.
    /// </summary>
    public interface ISettingsView
    {
        /// <summary>
        /// Called to push the current value of the setting to the view
        /// </summary>
        void Initialize(ISetting setting);

        /// <summary>
        /// Tell the view that it has been submitted (selected)
        /// </summary>
        void OnSubmit(BaseEventData eventData);

        /// <summary>
        /// Tell the view that it has been left
        /// </summary>
        void OnLeft(AxisEventData eventData);

        /// <summary>
        /// Tell the view that it has been right
        /// </summary>
        void OnRight(AxisEventData eventData);
    }
}
