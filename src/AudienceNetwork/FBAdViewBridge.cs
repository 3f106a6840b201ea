/*
 * Ad-view callback signatures: public ones take no id, internal ones add an integer uniqueId, each
 * with an error-string variant.
 */
namespace AudienceNetwork {
  public delegate void FBAdViewBridgeCallback();

  internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

  public delegate void FBAdViewBridgeErrorCallback(string error);

  internal delegate void FBAdViewBridgeErrorExternalCallback(
      int uniqueId, string error);
}
