namespace MiriTo.Common.BusinessObjects
{
    /// <summary>
    /// Underlying values may be stored, so new members go at the end.
    /// </summary>
    public enum H2Calibration
    {
        None = 0,
        Factory,
        Manual
    }

    /// <summary>
    /// The values run in order from 0 to 4; a new mode goes at the end so stored values keep their
    /// meaning.
    /// </summary>
    public enum H2UserExperience
    {
        /// Hydrogen fully explained after overspec
        Disabled = 0,
        /// Only calibration routine explained
        Manual,
        /// MIC changed by user to user limit
        User,
        /// MIC fixed at 20000ppm
        Auto,
        /// MIC changed by VNIIMS (internal use)
        VNIIMS
    }
}
