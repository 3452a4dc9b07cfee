/*
 * Drives a UI button's look through its own material: pointer presses, blocking and activation
 * raise one of four state events, and handlers here and on sibling UI_Element components respond
 * by writing colours and an active flag into their materials. OnEnable subscribes this button's
 * handlers, builds the material, which sets the normal colours and fires the normal state, and
 * only then initialises UI_Element and UI_Background components on the same object. Colours come
 * from the inspector or, with useGlobalColors, from the shared global set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace PlanetWars.NewUI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("New UI/UI_Button")]    
    public class UI_Button : EventTrigger, UI_Interface
    {
        /// <summary>
        /// Filled by InitElements and InitBackground on each enable.
        /// </summary>
        UI_Element[]    ui_elements     = null;
        UI_Background   ui_background   = null;

        [System.NonSerialized]
        public Image    image;
        /// <summary>
        /// The material on the image; property writes go to it, so with useCustomMaterial they
        /// change that shared asset itself.
        /// </summary>
        private Material mat;
        public Material customMaterial;
        /// <summary>
        /// When true, SetActive never turns raycastTarget on, so the button takes no pointer events
        /// and only shows colours.
        /// </summary>
        public bool     onlyColors      = false;

        public bool     useCustomMaterial   = false;

        public bool     isBlocked           = false;
        public Color    normalColor;
        public Color    normalColorAdd      = new Color(0, 0, 0, 0);
        public Color    normalColorBackground;

        public Color    hoverColor;
        public Color    hoverColorAdd       = new Color(0, 0, 0, 0);
        public Color    hoverColorBackground;

        public Color    blockedColor;
        public Color    blockedColorAdd     = new Color(0, 0, 0, 0);
        public Color    blockedColorBackground;

        public Color    inactiveColor;
        public Color    inactiveColorBackground;

        public UI_Utils.UI_ButtonType   buttonType  = UI_Utils.UI_ButtonType.UI_BUTTON_TYPE_NORMAL;
        public UI_Utils.UI_ButtonState  buttonState = UI_Utils.UI_ButtonState.UI_BUTTON_STATE_NORMAL;

        /// <summary>
        /// The empty default delegates let these events be raised with no other subscriber and no
        /// null check.
        /// </summary>
        public event Action OnNormalState   = () => { };
        public event Action OnHoverState    = () => { };
        public event Action OnBlockedState  = () => { };
        public event Action OnInactiveState = () => { };


        public bool isActive            = true;
        public bool useGlobalColors     = true;

        public Material     Get_UI_ButtonMaterial   { get { return mat; } }

        /// <summary>
        /// ExecuteInEditMode makes this run in the editor too. Material creation comes before
        /// InitElements because elements read this button's colours, which AssignGlobalColors may
        /// have just replaced, when they build their own materials.
        /// </summary>
        void OnEnable()
        {
            OnNormalState   += HandleOnNormalState;
            OnHoverState    += HandleOnHoverState;
            OnInactiveState += HandleInactiveState;
            OnBlockedState  += HandleOnBlockedState;
            CreateMaterial();

            InitElements();
            InitBackground();
        }

        void OnDisable()
        {
            OnNormalState   -= HandleOnNormalState;
            OnHoverState    -= HandleOnHoverState;
            OnInactiveState -= HandleInactiveState;
            OnBlockedState  -= HandleOnBlockedState;
        }

        /// <summary>
        /// Public and rerunnable; outside custom mode each call builds a new Material from the
        /// shader chosen by buttonType. The OnNormalState raised at the end reaches only handlers
        /// already subscribed, so on enable it misses UI_Element components, which seed their own
        /// first colours.
        /// </summary>
        public void CreateMaterial()
        {
            if(image == null)
            {                
                image = GetComponent<Image>();
            }
            if (useCustomMaterial)
            {
                mat = customMaterial;
            }
            else
            {
                mat = new Material(Shader.Find(GetButtonShader));
            }
            image.material = mat;
            if (useGlobalColors)
            {
                AssignGlobalColors();
            }
            InitSetColors();
        }

        void AssignGlobalColors()
        {
            // If no global colour set is found, the inspector colours are kept.
            var globalColors = DataCenter.globalColors.Get;
            if(globalColors == null)
            {
                Debug.LogError("'GLOBAL_UI_COLORS' not found!");
                return;
            }

            normalColor = globalColors.normalColor;
            normalColorAdd = globalColors.normalColorAdd;
            normalColorBackground = globalColors.normalColorBackground;

            hoverColor = globalColors.hoverColor;
            hoverColorAdd = globalColors.hoverColorAdd;
            hoverColorBackground = globalColors.hoverColorBackground;

            inactiveColor = globalColors.inactiveColor;
            inactiveColorBackground = globalColors.inactiveColorBackground;

            blockedColor = globalColors.blockedColor;
            blockedColorAdd = globalColors.blockedColorAdd;
            blockedColorBackground = globalColors.blockedColorBackground;
        }

        void InitSetColors()
		{
			if (mat != null)
			{
				mat.SetColor("_InactiveColor", inactiveColor);
				mat.SetColor("_Color", normalColor);
				mat.SetColor("_AddColor", normalColorAdd);
				mat.SetFloat("_isActiveValue", isActive ? 1 : 0);
			}
            OnNormalState();
		}

		void InitElements()
		{
			ui_elements = GetComponents<UI_Element>();
			if (ui_elements == null)
			{
				return;
			}

			for (int i = 0; i < ui_elements.Length; i++)
			{
				ui_elements[i].Init();
			}
		}

		void InitBackground()
		{
			ui_background = GetComponent<UI_Background>();
			if (ui_background == null)
			{
				return;
			}

			ui_background.Init();
		}

        /// <summary>
        /// isActive is stored before the event fires because both handlers write it to
        /// _isActiveValue as 1 or 0; activating also clears isBlocked through the normal handler.
        /// </summary>
        public void SetActive(bool state)
        {
            if (image)
            {
                image.raycastTarget = !onlyColors && state;
            }
            isActive = state;
            if (state)
            {
                OnNormalState();
            }
            else
            {
                OnInactiveState();
            }
        }


        /// <summary>
        /// Sets isBlocked, so pointer down and up are ignored until UnblockButton or
        /// SetActive(true) brings back the normal state.
        /// </summary>
        public void BlockButton()
        {
            OnBlockedState();     
        }

        public void UnblockButton()
        {
            OnNormalState();
        }

        [ContextMenu("Change Active State")]
        public void ChangeActiveState()
        {
            SetActive(!isActive);
        }

        /// <summary>
        /// A press shows the hover colours and records the PRESSED state; release restores the
        /// normal colours. Nothing happens without a material, while inactive or while blocked.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (mat == null || !isActive || isBlocked)
            {
                return;
            }
            OnHoverState();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (mat == null || !isActive || isBlocked)
            {
                return;
            }
            OnNormalState();
        }


        #region OnTriggerStates
        void HandleOnNormalState()
        {           
            isBlocked = false;
            mat.SetColor("_Color", normalColor);
            mat.SetColor("_AddColor", normalColorAdd);
            mat.SetFloat("_isActiveValue", isActive ? 1 : 0);
            buttonState = UI_Utils.UI_ButtonState.UI_BUTTON_STATE_NORMAL;
        }

        void HandleOnHoverState()
        {
            mat.SetColor("_Color", hoverColor);
            mat.SetColor("_AddColor", hoverColorAdd);
            buttonState = UI_Utils.UI_ButtonState.UI_BUTTON_STATE_PRESSED;
        }

        /// <summary>
        /// Only the active flag changes; the colours in the material stay as they were.
        /// </summary>
        void HandleInactiveState()
        {
            buttonState = UI_Utils.UI_ButtonState.UI_BUTTON_STATE_INACTIVE;
            mat.SetFloat("_isActiveValue", isActive ? 1 : 0);
        }


        void HandleOnBlockedState()
        {
            isBlocked = true;           
            buttonState = UI_Utils.UI_ButtonState.UI_BUTTON_STATE_BLOCKED;
            mat.SetColor("_Color", blockedColor);
            mat.SetColor("_AddColor", blockedColorAdd);
        }
        #endregion

        #region Shader
        /// <summary>
        /// Maps buttonType to the name passed to Shader.Find; any other value falls back to the
        /// simple shader.
        /// </summary>
        string GetButtonShader
        {
            get
            {
                string shaderStr = null;
                switch (buttonType)
                {
                    case UI_Utils.UI_ButtonType.UI_BUTTON_TYPE_NORMAL:
                        shaderStr = UI_Utils.newUI_SimpleShader;
                        break;
                    case UI_Utils.UI_ButtonType.UI_BUTTON_TYPE_WITH_PROGRESS:
                        shaderStr = UI_Utils.newUI_ProgressShader;
                        break;
                    default:
                        shaderStr = UI_Utils.newUI_SimpleShader;
                        break;
                }
                return shaderStr;
            }
        }
        #endregion
    }
}
