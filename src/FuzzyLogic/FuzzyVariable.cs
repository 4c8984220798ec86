namespace FuzzyLogic
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A fuzzy linguistic variable: the member sets that cover its range. As an input it is
    /// fuzzified (each set gets the degree to which a crisp value belongs to it); as an output the
    /// rules fill its sets' degrees and it is defuzzified back to a crisp value.
    /// </summary>
    public class FuzzyVariable
    {
        private List<FuzzySet> MemberSets = new List<FuzzySet>();

        // the range the member sets cover, widened by each set added
        private float MinRange;
        private float MaxRange;

        /// <summary>
        /// Adds a member set that spans minBound..maxBound (its peak minus its left offset to its
        /// peak plus its right offset), widening the variable's range to fit. Rules refer to the
        /// set through FzSet terms.
        /// </summary>
        public void AddSet(FuzzySet set, float minBound, float maxBound)
        {
            if (MemberSets.Count == 0 || minBound < MinRange)
                MinRange = minBound;
            if (MemberSets.Count == 0 || maxBound > MaxRange)
                MaxRange = maxBound;

            MemberSets.Add(set);
        }

        /// <summary>
        /// Sets each member set's degree of membership to how much the value belongs to it.
        /// </summary>
        /// <param name="value">The crisp value</param>
        public void Fuzzify(float value)
        {
            foreach (FuzzySet set in MemberSets)
            {
                set.DegreeOfMembership = set.CalculateDegreeOfMembership(value);
            }
        }

        /// <summary>
        /// The representative values of the member sets averaged with their degrees of membership
        /// as weights; 0 when no set has any. Sets at 25 and 75 with degrees 0.3 and 0.7 give 60.
        /// </summary>
        public float DefuzzifyMaxAverage()
        {
            float bottom = 0f;
            float top = 0f;

            foreach (FuzzySet set in MemberSets)
            {
                bottom += set.DegreeOfMembership;
                top += set.RepresentativeValue * set.DegreeOfMembership;
            }

            if (bottom == 0f)
                return 0f;

            return top / bottom;
        }

        /// <summary>
        /// The centre of gravity of the member sets, each cut off at its degree of membership: the
        /// range is split into numSamples equal slices, and at the middle of each slice every set
        /// adds the lower of its shape's membership there and its degree; 0 when nothing adds up.
        /// </summary>
        /// <param name="numSamples">How many samples to take across the range</param>
        public float DefuzzifyCentroid(int numSamples)
        {
            float stepSize = (MaxRange - MinRange) / numSamples;

            float totalArea = 0f;
            float sumOfMoments = 0f;

            for (int sample = 0; sample < numSamples; sample++)
            {
                float x = MinRange + (sample + 0.5f) * stepSize;

                foreach (FuzzySet set in MemberSets)
                {
                    float contribution = Math.Min(set.CalculateDegreeOfMembership(x), set.DegreeOfMembership);

                    totalArea += contribution;
                    sumOfMoments += x * contribution;
                }
            }

            if (totalArea == 0f)
                return 0f;

            return sumOfMoments / totalArea;
        }
    }
}
