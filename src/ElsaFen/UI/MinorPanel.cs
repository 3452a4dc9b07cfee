/*
 * Toggles a content GameObject and runs ShowContent/HideContent hooks for subclasses, skipping
 * redundant changes by remembering the last applied state.
 */
using UnityEngine;

namespace ElsaFen.UI
{
    public class MinorPanel : MonoBehaviour
    {
        [SerializeField] private GameObject content;
		/// <summary>
		/// Null until the first SetContent, so the first Show, Hide or Set always applies even if
		/// the content already matches.
		/// </summary>
		private bool? active;
		
		protected virtual void Awake()
		{
			Set(false);
		}

        public void Show()
        {
            if(!active.HasValue || !active.Value)
                SetContent(true);
        }

        public void Hide()
        {
            if(!active.HasValue || active.Value)
                SetContent(false);
        }

        public void Switch()
        {
            // Before any state is recorded, Switch hides rather than shows.
            bool activation = active.HasValue ? !active.Value : false;
            SetContent(activation);
        }

        public void Set(bool active)
        {
            if(!this.active.HasValue || this.active.Value != active)
                SetContent(active);
        }
		
        protected virtual void SetContent(bool active)
        {
            content.SetActive(active);
            if(active)
                ShowContent();
            else
                HideContent();
			// Recorded after the hooks run, so hooks still see the previous state in active.
			this.active = active;
        }

		protected virtual void ShowContent()
		{}
		
		public virtual void UpdateContent(){}

        protected virtual void HideContent()
        {}
    }
}
