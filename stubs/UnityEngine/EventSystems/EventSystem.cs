// Stand-in for UnityEngine.EventSystems.EventSystem: real, the first enabled one is current; it keeps the selection (sending OnSelect) and has its active input module Process each Update.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> eventSystems = new List<EventSystem>();
        GameObject selected;
        bool selectionGuard;
        BaseInputModule currentInputModule;

        public static EventSystem current { get { return eventSystems.Count > 0 ? eventSystems[0] : null; } }

        public GameObject currentSelectedGameObject { get { return selected; } }

        internal bool alreadySelecting { get { return selectionGuard; } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        internal void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            selectionGuard = true;
            if (selected != this.selected)
            {
                // This stub sends no OnDeselect to the old selection, unlike Unity, which does so
                // before OnSelect.
                this.selected = selected;
                ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            }
            selectionGuard = false;
        }

        void OnEnable() { eventSystems.Add(this); }

        void OnDisable()
        {
            currentInputModule = null;
            eventSystems.Remove(this);
        }

        void Update()
        {
            // Unlike Unity, this stub calls no UpdateModule on the input modules.
            if (current != this) return;
            BaseInputModule module = null;
            foreach (BaseInputModule m in GetComponents<BaseInputModule>())
                if (m.isActiveAndEnabled) { module = m; break; }
            if (module != currentInputModule)
            {
                currentInputModule = module;
                return;
            }
            if (module != null) module.Process();
        }

        internal static void Reset() { eventSystems.Clear(); }
    }
}
