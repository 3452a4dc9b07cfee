// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        private GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => e == null);
                return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
            }
            set
            {
                int index = s_EventSystems.IndexOf(value);
                if (index > 0)
                {
                    s_EventSystems.RemoveAt(index);
                    s_EventSystems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_EventSystems.Contains(this))
            {
                s_EventSystems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selected == m_CurrentSelected)
            {
                return;
            }
            // This stub stores the new selection before deselect runs, so deselect handlers
            // already read it; Unity stores it after deselect and refuses a selection call nested
            // in another, which this stub allows.
            GameObject previous = m_CurrentSelected;
            m_CurrentSelected = selected;
            if (previous != null)
            {
                ExecuteEvents.Execute(previous, pointer, ExecuteEvents.deselectHandler);
            }
            if (selected != null)
            {
                ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            }
        }

        // Nothing is drawn here, so no pointer is ever over the UI.
        public bool IsPointerOverGameObject()
        {
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}
