// Stand-in for Unity's selectable UI controls (UnityEngine.UI): Button, Toggle with ToggleGroup, and Slider keep state and raise their events; Press() is the host's tap.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>Own switch and every enabled CanvasGroup above must allow interaction.</summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable && ParentGroupsAllow(false);
        }

        /// <summary>What a tap needs: active, interactable, and no enabled CanvasGroup above blocking raycasts.</summary>
        protected bool CanBePressed()
        {
            return IsActive() && IsInteractable() && ParentGroupsAllow(true);
        }

        private bool ParentGroupsAllow(bool raycasts)
        {
            // Every ancestor is checked on each call, whereas Unity's Selectable caches this when
            // a CanvasGroup changes and stops climbing at a group with ignoreParentGroups set, a
            // switch this CanvasGroup lacks.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !(raycasts ? g.blocksRaycasts : g.interactable))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>Host tap: invokes onClick if the button can be pressed; returns whether it was.</summary>
        public bool Press()
        {
            if (!CanBePressed())
            {
                return false;
            }
            m_OnClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool m_IsOn;
        private ToggleGroup m_Group;

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.UnregisterToggle(this);
                }
                m_Group = value;
                JoinGroup();
            }
        }

        /// <summary>Host tap: flips isOn like a click does (a group may keep it on); returns whether the tap was taken.</summary>
        public bool Press()
        {
            if (!CanBePressed())
            {
                return false;
            }
            isOn = !isOn;
            return true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            JoinGroup();
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            base.OnDisable();
        }

        private void JoinGroup()
        {
            if (m_Group == null || !IsActive())
            {
                return;
            }
            m_Group.RegisterToggle(this);
            if (m_IsOn)
            {
                m_Group.NotifyToggleOn(this);
            }
        }

        private void Set(bool value)
        {
            bool before = m_IsOn;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                // A group that may not be empty keeps its last toggle on.
                if (m_IsOn || (!m_Group.allowSwitchOff && !m_Group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            // Only a real change is announced here, but Unity's Toggle returns early when the
            // value is unchanged and otherwise always invokes, so a last toggle forced back on
            // raises onValueChanged(true) there and nothing here.
            if (before != m_IsOn)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        // Filled at run time by the toggles as they enable; a copy starts empty.
        [System.NonSerialized]
        private List<Toggle> m_Toggles;

        private List<Toggle> Toggles
        {
            get
            {
                if (m_Toggles == null)
                {
                    m_Toggles = new List<Toggle>();
                }
                return m_Toggles;
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!Toggles.Contains(toggle))
            {
                Toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            Toggles.Remove(toggle);
        }

        /// <summary>Turns every other registered toggle off.</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            // Unity's ToggleGroup throws ArgumentException for a toggle not registered with it,
            // but this stub turns the others off for any toggle.
            foreach (Toggle other in Toggles.ToArray())
            {
                if (!ReferenceEquals(other, toggle))
                {
                    other.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in Toggles)
            {
                if (t.isOn)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetAllTogglesOff()
        {
            bool keep = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle t in Toggles.ToArray())
            {
                t.isOn = false;
            }
            allowSwitchOff = keep;
        }

        protected override void Start()
        {
            base.Start();
            EnsureValidState();
        }

        /// <summary>Without allowSwitchOff exactly one toggle stays on: the first one if none is.</summary>
        private void EnsureValidState()
        {
            List<Toggle> toggles = Toggles;
            if (!allowSwitchOff && toggles.Count > 0 && !AnyTogglesOn())
            {
                toggles[0].isOn = true;
            }
            Toggle firstOn = null;
            foreach (Toggle t in toggles.ToArray())
            {
                if (!t.isOn)
                {
                    continue;
                }
                if (firstOn == null)
                {
                    firstOn = t;
                }
                else
                {
                    t.isOn = false;
                }
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();

        private float m_MinValue;
        private float m_MaxValue = 1f;
        private bool m_WholeNumbers;
        private float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { m_WholeNumbers = value; Set(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            // This compares exactly, whereas Unity's Slider returns 0 when
            // Mathf.Approximately(minValue, maxValue) holds.
            get { return m_MaxValue == m_MinValue ? 0f : Clamp01((m_Value - m_MinValue) / (m_MaxValue - m_MinValue)); }
            set { this.value = m_MinValue + (m_MaxValue - m_MinValue) * Clamp01(value); }
        }

        private void Set(float input)
        {
            // The bounds are ordered first, so with minValue 1 and maxValue 0 an input of 0.5
            // stays 0.5, whereas Unity's Slider uses Mathf.Clamp(input, minValue, maxValue), which
            // gives 1 there.
            float lo = m_MinValue < m_MaxValue ? m_MinValue : m_MaxValue;
            float hi = m_MinValue < m_MaxValue ? m_MaxValue : m_MinValue;
            float v = input < lo ? lo : (input > hi ? hi : input);
            if (m_WholeNumbers)
            {
                v = (float)System.Math.Round(v);
            }
            if (v == m_Value)
            {
                return;
            }
            m_Value = v;
            onValueChanged.Invoke(v);
        }

        private static float Clamp01(float v)
        {
            return v < 0f ? 0f : (v > 1f ? 1f : v);
        }
    }
}
