using System;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.Localization
{
    /// <summary>
    /// Shows the text of its key on the Text beside it, formatted with the arguments given to
    /// FillText, and again after the language changes.
    /// </summary>
    public class LocalizationText : MonoBehaviour
    {
        [SerializeField]
        private string key;

        private Text text;
        private object[] arguments;

        public Text textComponent
        {
            get
            {
                if (text == null)
                {
                    text = GetComponent<Text>();
                }
                return text;
            }
        }

        public string Key
        {
            get { return key; }
            set
            {
                key = value;
                arguments = null;
                if (string.IsNullOrEmpty(key) && textComponent != null)
                {
                    textComponent.text = string.Empty;
                }
                Refresh();
            }
        }

        /// <summary>
        /// The key's text is the format, e.g. "Level {0}"; without a key the first argument is
        /// shown as it is.
        /// </summary>
        public void FillText(params object[] args)
        {
            arguments = args;
            Refresh();
        }

        private void OnEnable()
        {
            LanguageSettings.OnLanguageChanged += Refresh;
            Refresh();
        }

        private void OnDisable()
        {
            LanguageSettings.OnLanguageChanged -= Refresh;
        }

        private void Refresh()
        {
            if (textComponent == null)
            {
                return;
            }

            if (arguments == null || arguments.Length == 0)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    textComponent.text = LocalizationSystem.GetText(key);
                }
                return;
            }

            string format = string.IsNullOrEmpty(key) ? "{0}" : LocalizationSystem.GetText(key);
            try
            {
                textComponent.text = string.Format(format, arguments);
            }
            catch (FormatException)
            {
                textComponent.text = format;
            }
        }
    }
}
