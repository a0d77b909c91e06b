namespace GoogleMobileAds.Api {
    /// <summary>
    /// The position at which to place a banner.
    /// </summary>
    public enum AdPosition {
        /// <summary>
        /// Represents the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Represents the bottom of the screen.
        /// </summary>
        Bottom
    };
}
