/*
 * Rewarded video callback signatures: public ones take no id, internal ones add an integer
 * uniqueId, each with an error-string variant.
 */
namespace AudienceNetwork {
  public delegate void FBRewardedVideoAdBridgeCallback();

  internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);

  public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

  internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(
      int uniqueId, string error);
}
