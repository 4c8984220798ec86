namespace FuzzyLogic
{
    /// <summary>
    /// How FuzzyModule.DeFuzzify turns an output variable's sets back into one crisp value.
    /// </summary>
    public enum DefuzzifyMethod
    {
        /// <summary>
        /// The centre of gravity of the clipped sets, measured at evenly spaced samples.
        /// </summary>
        Centroid,

        /// <summary>
        /// The average of the sets' representative values weighted by their degrees of membership.
        /// </summary>
        MaxAverage
    }
}
