/*
 * Interstitial callback signatures: public ones take no id, internal ones add an integer uniqueId,
 * each with an error-string variant.
 */
namespace AudienceNetwork {
  public delegate void FBInterstitialAdBridgeCallback();

  internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

  public delegate void FBInterstitialAdBridgeErrorCallback(string error);

  internal delegate void FBInterstitialAdBridgeErrorExternalCallback(
      int uniqueId, string error);
}
