using System;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.Popups
{
    /// <summary>
    /// Tells the player there is not enough energy; retry and cancel close it and call back.
    /// </summary>
    public class NoFuelPopup : PopupBase
    {
        [SerializeField] private Button retryButton;
        [SerializeField] private Button cancelButton;

        private Action onRetry;
        private Action onCancel;

        private void Awake()
        {
            retryButton.onClick.AddListener(Retry);
            cancelButton.onClick.AddListener(Cancel);
        }

        private void OnDestroy()
        {
            retryButton.onClick.RemoveListener(Retry);
            cancelButton.onClick.RemoveListener(Cancel);
        }

        /// <summary>
        /// Either callback may be null.
        /// </summary>
        public void Setup(Action onRetry, Action onCancel)
        {
            this.onRetry = onRetry;
            this.onCancel = onCancel;
        }

        private void Retry()
        {
            ClosePopup();
            if (onRetry != null)
            {
                onRetry();
            }
        }

        private void Cancel()
        {
            ClosePopup();
            if (onCancel != null)
            {
                onCancel();
            }
        }
    }
}
