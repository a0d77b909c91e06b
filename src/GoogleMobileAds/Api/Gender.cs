namespace GoogleMobileAds.Api {
    /// <summary>
    /// Enum for UserGender in AdRequest class
    /// </summary>
    public enum Gender {
        /// <summary>
        /// Unknown is 0, so an unassigned Gender reads as Unknown.
        /// </summary>
        Unknown, Male, Female
    }
}
