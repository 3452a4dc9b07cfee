/*
 * Shows a localized message with either a single OK button or a Yes/No pair. Every button closes
 * the popup through ClosePopup, which is wired once in Awake. Caller callbacks are added alongside
 * that listener, so pressing any visible button both runs its callback and destroys the popup.
 */
using UnityEngine;
using ElsaFen.Localization;
using UnityEngine.Events;
using UnityEngine.UI;
 
namespace ElsaFen.Popups
{
    public class UniversalPopup : PopupBase
    {
        [SerializeField] private LocalizationText text;
		[SerializeField] private Button buttonYes; 
		[SerializeField] private Button buttonNo; 
		[SerializeField] private Button buttonOk; 
		
		public LocalizationText Text
		{ get { return text; } }

		private void Awake()
		{
			buttonYes.onClick.AddListener(ClosePopup);
			buttonNo.onClick.AddListener(ClosePopup);
			buttonOk.onClick.AddListener(ClosePopup);
		}

		private void OnDestroy()
		{
			buttonYes.onClick.RemoveAllListeners();
			buttonNo.onClick.RemoveAllListeners();
			buttonOk.onClick.RemoveAllListeners();
		}

		/// <summary>
		/// Callbacks are only added, never removed before OnDestroy, so calling a Show method twice
		/// on one instance leaves both callbacks attached.
		/// </summary>
		public void ShowPopupWithOk(string messageKey, UnityAction okCallback = null)
		{
			AddButtonListener(buttonOk, okCallback);
			ShowCorrectButtons(true); 
			text.Key = messageKey;
		}
		
		public void ShowPopupWithYesNo(string messageKey, UnityAction yesCallback, UnityAction noCallback = null)
		{
			AddButtonListener(buttonYes, yesCallback);
			AddButtonListener(buttonNo, noCallback);
			text.Key = messageKey;
			ShowCorrectButtons(false); 
		}
		
		/// <summary>
		/// A null callback is skipped, leaving that button with only its close listener.
		/// </summary>
		private void AddButtonListener(Button button, UnityAction callback)
		{
			if(callback != null && button != null)
			{
				button.onClick.AddListener(callback);
			}
		}
		
		private void ShowCorrectButtons(bool isOkMode)
		{
			buttonYes.gameObject.SetActive(!isOkMode); 
			buttonNo.gameObject.SetActive(!isOkMode); 
			buttonOk.gameObject.SetActive(isOkMode);			
		}
    }
}
