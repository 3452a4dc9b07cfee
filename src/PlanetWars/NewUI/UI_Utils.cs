/*
 * Shared constants and enums for the UI components: shader names handed to Shader.Find, a path for
 * the global colour data, the states UI_Button records and the button types that choose its
 * shader.
 */
using UnityEngine;

namespace PlanetWars.NewUI
{ 
    public class UI_Utils
    {

        #region Strings
        public const string     globalColorsPath                        = "DATA/GLOBAL_UI_COLORS";
        public const string     newUI_SimpleShader                      = "Jalrinix/UI/NewUI_Simple";
        public const string     newUI_ProgressShader                    = "Jalrinix/UI/NewUI_WithProgress";
        public const string     NewUI_FontShader                        = "Jalrinix/UI/NewUI_Font";
        public const string     newUI_GradientBackgroundShader        = "Jalrinix/UI/NewUI_BackgroundGradient";
        #endregion

        #region Main types
        public enum UI_ButtonState
        {
            UI_BUTTON_STATE_NORMAL = 0,
            /// <summary>
            /// Set by the hover handler, which runs on pointer down.
            /// </summary>
            UI_BUTTON_STATE_PRESSED,
            UI_BUTTON_STATE_INACTIVE,
            UI_BUTTON_STATE_BLOCKED,          
        }
        public enum UI_ButtonType
        {
            UI_BUTTON_TYPE_NORMAL = 0,
            UI_BUTTON_TYPE_WITH_PROGRESS,
        }
        #endregion
    }
}
