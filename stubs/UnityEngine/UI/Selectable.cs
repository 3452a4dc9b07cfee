// Stand-in for Unity's UnityEngine.UI.Selectable (engine not available here); keeps the interaction state, draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }

        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private Graphic m_TargetGraphic;

        private bool isPointerInside;
        private bool isPointerDown;
        private bool hasSelection;

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value)
                {
                    return;
                }
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
                DoStateTransition(currentSelectionState, false);
            }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable())
                {
                    return SelectionState.Disabled;
                }
                if (isPointerDown)
                {
                    return SelectionState.Pressed;
                }
                if (hasSelection)
                {
                    return SelectionState.Selected;
                }
                if (isPointerInside)
                {
                    return SelectionState.Highlighted;
                }
                return SelectionState.Normal;
            }
        }

        // Interactable unless switched off here or by an enabled CanvasGroup above it.
        public virtual bool IsInteractable()
        {
            // This stub walks the parents on every call; Unity caches the canvas group result and
            // refreshes it when a canvas group changes.
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                    {
                        continue;
                    }
                    if (!group.interactable)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        protected override void Awake()
        {
            if (m_TargetGraphic == null)
            {
                m_TargetGraphic = GetComponent<Graphic>();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
            {
                hasSelection = true;
            }
            isPointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            isPointerInside = false;
            isPointerDown = false;
            hasSelection = false;
            DoStateTransition(currentSelectionState, true);
            base.OnDisable();
        }

        // Nothing is drawn, so a state change has no look to apply; subclasses hook in here.
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }

        public virtual void Select()
        {
            // Unity also returns early when the event system is already selecting; this stub has
            // no such check.
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            // Unity also requires a navigation mode other than None before selecting on press;
            // this stub has no navigation setting and always selects an interactable object here.
            if (IsInteractable() && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }
            isPointerDown = true;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            isPointerDown = false;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isPointerInside = true;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isPointerInside = false;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            hasSelection = true;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            hasSelection = false;
            DoStateTransition(currentSelectionState, false);
        }
    }
}
