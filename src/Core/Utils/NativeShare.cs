using UnityEngine;

namespace Core.Utils {
	public class NativeShare {
		public static void PostUrl (string url, string message) {
			#if UNITY_ANDROID && !UNITY_EDITOR
			AndroidNativeShare.PostUrl (url, message);
			#endif
		}

		public static void PostImage (string url, Texture2D image) {
			#if UNITY_ANDROID && !UNITY_EDITOR
			// Convert texture to byte array.
			byte[] imageArray = image.EncodeToJPG();

			AndroidNativeShare.PostImage(url, imageArray);
			#endif
		}
	}
}
