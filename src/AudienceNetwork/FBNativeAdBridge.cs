/*
 * Native ad callback signatures: public ones take no id, internal ones add an integer uniqueId,
 * each with an error-string variant.
 */
namespace AudienceNetwork {
  public delegate void FBNativeAdBridgeCallback();

  internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

  public delegate void FBNativeAdBridgeErrorCallback(string error);

  internal delegate void FBNativeAdBridgeErrorExternalCallback(
      int uniqueId, string error);
}
