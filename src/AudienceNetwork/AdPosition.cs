namespace AudienceNetwork {
  /// <summary>
  /// CUSTOM is 0, so an unset position means custom placement, not TOP.
  /// </summary>
  public enum AdPosition {
    CUSTOM, // Set a custom position by directly setting the x and y after ad
            // is loaded
    TOP,
    BOTTOM,
  }
}
