using System;
using Core.Events;
using Core.Audio;
using UnityEngine;
using UI;

namespace Core.Utils {
	/// <summary>
	/// 	This MonoBehaviour class is ment to be inherited by behaviours that create new popups in the game.
	/// 	Popups can send the close request by using RequestClose (as well as the inner audio management with the close button),
	/// 	and upon close the Destroy method is called with a UIAnimator.
	/// </summary>
	public class PopupBase : RequestBaseBehaviour {
		/// <summary>
		/// 	The number of popups currently active.
		/// </summary>
		private static int s_popupsActive;
		private static bool s_popupPending;


		/// <summary>
		/// The animation to be played when the popup appears.
		/// </summary>
        private const string ANIM_INTRO = "Intro";
		/// <summary>
		/// The animation to be played when the popup leaves.
		/// </summary>
		private const string ANIM_OUTRO = "Outro";

		/// <summary>
		/// The close button sound id.
		/// </summary>
		private const string AUDIO_CLOSE = "BUTTON_BACK";

		//Inherited classes can use this to tell the parent it has finished opening
		protected System.Action<int> m_callback;

		//This is the function that sends the popup message and tells the controller not to freeze the controller
		public static void LogPendingPopup () {
			// ShowPopup clears the flag once the popup is open.
			s_popupPending = true;//This just prevents the button lock releasing until the popup is open
		}

		//This is the function that gets used to check if there are popups active anywhere
		public static bool IsTherePopupActive() {
			return ( s_popupsActive > 0 || s_popupPending );
		}

		public static int NumPopupsActive () {
			return s_popupsActive;
		}

		/// <summary>
		/// 	Makes the popup from its prefab under the screen canvas, counts it as active and plays its intro.
		/// </summary>
		public static T ShowPopup<T> (string path) where T : PopupBase {
			GameObject prefab = Resources.Load<GameObject>(path);
			T popup = Instantiate(prefab, MonoSingleton<ScreenManager>.Instance.GetCanvas().transform).GetComponent<T>();

			s_popupsActive++;
			s_popupPending = false;
			GeneralEvents.SystemBackPressed += popup.OnBackPressed;

			UIAnimator animC = popup.GetComponent<UIAnimator>();
			if (animC != null) {
				animC.PlayAnimation(ANIM_INTRO);
			}

			return popup;
		}

		/// <summary>
		/// Message sent by the children to their parent to request the close of the window.
		/// </summary>
		protected virtual void Close ()
		{
			// Decremented before the outro plays, so IsTherePopupActive and NumPopupsActive stop
			// counting this popup while its exit animation is still running.
			s_popupsActive--;
			UIAnimator animC = GetComponent<UIAnimator>();
			// There's a reason why this is here and not in OnClose
			// Because the message needs to be called before the
			// destruction of the menu object.
			MonoSingleton<AudioManager>.Instance.PlayOneShot(AUDIO_CLOSE, 2);

			if (animC != null) {
				// Destroy waits for the outro callback, so the object lives until the animation
				// completes.
				animC.PlayAnimation (ANIM_OUTRO, () => {
					Destroy(gameObject);
				});
			} else {
				Destroy (gameObject);
			}

			// Unsubscribing straight away, rather than in the animation callback, stops a second
			// back press during the outro from calling Close again and decrementing the counter
			// twice.
			GeneralEvents.SystemBackPressed -= OnBackPressed;
		}

		protected virtual void	OnBackPressed() {
			// Force close if this is the only popup active.
			if ( NumPopupsActive() == 1 ) {
				Close();
			}
		}
	}
}
