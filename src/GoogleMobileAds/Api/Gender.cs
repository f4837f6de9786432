namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies a visitor’s gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The value for gender is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The value for gender is male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// The value for gender is female.
        /// </summary>
        Female = 2
    }
}
