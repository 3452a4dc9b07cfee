// Stand-in for Unity's UnityEngine.UI.ToggleGroup (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's ToggleGroup turns its first toggle on in Start and OnEnable when switching off is
    /// not allowed and none is on. This stub has neither check, so such a group can start with
    /// every toggle off.
    /// </summary>
    [DisallowMultipleComponent]
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;

        [NonSerialized]
        private List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        // Only toggles that still name this group count (a copied group may hold stale entries).
        private List<Toggle> Members
        {
            get
            {
                if (m_Toggles == null)
                {
                    m_Toggles = new List<Toggle>();
                }
                m_Toggles.RemoveAll(t => t == null || t.group != this);
                return m_Toggles;
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!Members.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            if (m_Toggles != null)
            {
                m_Toggles.Remove(toggle);
            }
        }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            if (toggle == null || !Members.Contains(toggle))
            {
                throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
            }
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other == toggle)
                {
                    continue;
                }
                if (sendCallback)
                {
                    other.isOn = false;
                }
                else
                {
                    other.SetIsOnWithoutNotify(false);
                }
            }
        }

        public bool AnyTogglesOn()
        {
            return Members.Any(t => t.isOn);
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return Members.Where(t => t.isOn).ToList();
        }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool oldAllowSwitchOff = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle toggle in Members.ToArray())
            {
                if (sendCallback)
                {
                    toggle.isOn = false;
                }
                else
                {
                    toggle.SetIsOnWithoutNotify(false);
                }
            }
            m_AllowSwitchOff = oldAllowSwitchOff;
        }
    }
}
