namespace FuzzyLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;

    /// <summary>
    /// Holds named input and output variables plus rules. Fuzzify the inputs first, then DeFuzzify
    /// an output, which re-fires every rule.
    /// </summary>
    public class FuzzyModule
    {
        // used for calculation of Dc (center of gravity algorithm) 
        public const int SamplesToUseForCentroid = 15;

        /// <summary>
        /// a map of all the fuzzy variables this module uses
        /// </summary>
		private Dictionary<string, FuzzyVariable> FuzzyVariables = new Dictionary<string, FuzzyVariable>();

        /// <summary>
        /// a vector of all the fuzzy rules
        /// </summary>
		private List<FuzzyRule> FuzzyRules = new List<FuzzyRule>();

        /// <summary>
        /// Clears the degree of membership for the consequents of all rules.
        /// </summary>
        private void ClearDegreeOfMembership() 
        {
		    foreach (FuzzyRule rule in this.FuzzyRules)
            {
			    rule.ClearDegreeOfMembership();
            }
	    }

        /// <summary>
        /// Creates a FuzzyVariable in this module of rule system
        /// </summary>
        /// <param name="name">The name of the variable</param>
        /// <returns>A FuzzyVariable that was just created within this module</returns>
        public FuzzyVariable CreateFuzzyVariable(string name)
        {
            FuzzyVariable fuzzyVariable = new FuzzyVariable();
            // Dictionary.Add throws if the name is already registered.
            FuzzyVariables.Add(name, fuzzyVariable);
            return fuzzyVariable;
        }

        /// <summary>
        /// Adds a rule to the module
        /// </summary>
        /// <param name="antecedent">The antecedent</param>
        /// <param name="consequent">The consequence</param>
        public void AddRule(FuzzyTerm antecedent, FuzzyTerm consequent)
        {
            // Terms are stored as given, not cloned, so they keep sharing the sets of their
            // variables.
            FuzzyRules.Add(new FuzzyRule(antecedent, consequent));
        }

        /// <summary>
        /// Fuzzifies a value using the FuzzyVariable with the given name.
        /// </summary>
        /// <param name="nameOfVariable">The name of the FuzzyVariable we are going to fuzzify.</param>
        /// <param name="value">Our Value we are going to fuzzify</param>
        public void Fuzzify(string nameOfVariable, float value)
        {
            FuzzyVariable variable;
            this.FuzzyVariables.TryGetValue(nameOfVariable, out variable);

            // Unknown names throw here, while DeFuzzify returns 0 for them.
            if (variable != null)
                variable.Fuzzify(value);
            else
                throw new Exception("The variable does not exist in this module.");
        }

        /// <summary>
        /// Does the Fuzzy Logical System Step by Step
        /// </summary>
        /// <param name="nameOfVariable">Name of the variable we are evaluating.</param>
        /// <param name="method">The Method of evaluation</param>
        /// <returns>The crisp value, or 0 if the variable does not exist</returns>
        public float DeFuzzify(string nameOfVariable, DefuzzifyMethod method)
        {
            FuzzyVariable variable;
            bool containsKey = this.FuzzyVariables.TryGetValue(nameOfVariable, out variable);

            // Consequent sets accumulate with OR (max), so they must be zeroed before the rules
            // fire, or earlier results would leak in.
            this.ClearDegreeOfMembership();

            if(containsKey) {
		        // All rules fire, whatever the requested variable is.
		        foreach (FuzzyRule rule in this.FuzzyRules) {
			        rule.Calculate();
                }
		
		        switch (method)
                {
		        case DefuzzifyMethod.Centroid:
			        return variable.DefuzzifyCentroid(SamplesToUseForCentroid);
				
		        case DefuzzifyMethod.MaxAverage:
			        return variable.DefuzzifyMaxAverage();
		        }
            }

	        // Reached for an unknown variable or a method the switch does not handle.
	        return 0f;
        }

        /// <summary>
        /// Clears the FuzzyRules and FuzzyVariables
        /// </summary>
        public void Reset()
        {
            FuzzyRules.Clear();
            FuzzyVariables.Clear();
        }

    }

    /// <summary>
    /// ANDs together a multitude of other FuzzyTerms and obtains the minimum value using the GetDegreeOfMembership function
    /// </summary>
    public class FuzzyAnd : FuzzyTerm
    {
        /// <summary>
        /// Terms are cloned in the constructors. A FzSet clone still points at the same FuzzySet,
        /// so membership values stay shared.
        /// </summary>
        private List<FuzzyTerm> FuzzyTerms;

        /// <summary>
        /// Clones a FuzzyAnd object
        /// </summary>
        /// <param name="and">The FuzzyAnd we want to clone</param>
        public FuzzyAnd(FuzzyAnd and)
        {
            this.FuzzyTerms = new List<FuzzyTerm>();
            // Copies references to the same term objects, so a clone shares its terms with the
            // source.
            foreach (FuzzyTerm term in and.FuzzyTerms)
                this.FuzzyTerms.Add(term);
        }

        /// <summary>
        /// The constructor that allow you to create a FuzzyAnd with 2 FuzzyTerms
        /// </summary>
        /// <param name="op1">The first FuzzyTerm</param>
        /// <param name="op2">The second FuzzyTerm</param>
        public FuzzyAnd(FuzzyTerm op1, FuzzyTerm op2)
        {
            this.FuzzyTerms = new List<FuzzyTerm>();
            this.FuzzyTerms.Add(op1.Clone());
            this.FuzzyTerms.Add(op2.Clone());
        }

        /// <summary>
        /// The constructor that allow you to create a FuzzyAnd with 3 FuzzyTerms
        /// </summary>
        /// <param name="op1">The first FuzzyTerm</param>
        /// <param name="op2">The second FuzzyTerm</param>
        /// <param name="op3">The third FuzzyTerm</param>
        public FuzzyAnd(FuzzyTerm op1, FuzzyTerm op2, FuzzyTerm op3)
        {
            this.FuzzyTerms = new List<FuzzyTerm>();
            this.FuzzyTerms.Add(op1.Clone());
            this.FuzzyTerms.Add(op2.Clone());
            this.FuzzyTerms.Add(op3.Clone());
        }

        /// <summary>
        /// The constructor that allow you to create a FuzzyAnd with 4 FuzzyTerms
        /// </summary>
        /// <param name="op1">The first FuzzyTerm</param>
        /// <param name="op2">The second FuzzyTerm</param>
        /// <param name="op3">The third FuzzyTerm</param>
        /// <param name="op4">The fourth FuzzyTerm</param>
        public FuzzyAnd(FuzzyTerm op1, FuzzyTerm op2, FuzzyTerm op3, FuzzyTerm op4)
        {
            this.FuzzyTerms = new List<FuzzyTerm>();
            this.FuzzyTerms.Add(op1.Clone());
            this.FuzzyTerms.Add(op2.Clone());
            this.FuzzyTerms.Add(op3.Clone());
            this.FuzzyTerms.Add(op4.Clone());
        }

        /// <summary>
        /// Calls the copy constructor which clones a FuzzyAnd and returns it
        /// </summary>
        /// <returns>A clone of the FuzzyAnd object</returns>
        public override FuzzyTerm Clone()
        {
            return new FuzzyAnd(this);
        }

        /// <summary>
        /// Clears the degree of membership for all terms
        /// </summary>
        public override void ClearDegreeOfMembership()
        {
            foreach (FuzzyTerm term in FuzzyTerms)
            {
                term.ClearDegreeOfMembership();
            }
        }

        /// <summary>
        /// Returns the minimum DOM of the member sets being ANDed together
        /// </summary>
        /// <returns>The minimum DOM of the terms being ANDed together</returns>
        public override float GetDegreeOfMembership()
        {
            // Fuzzy AND is the minimum. For example, 0.7 AND 0.3 gives 0.3. An empty list would
            // give float.MaxValue.
            float lowestDOM = float.MaxValue;

            foreach (FuzzyTerm term in FuzzyTerms)
            {
                if (term.GetDegreeOfMembership() < lowestDOM)
                    lowestDOM = term.GetDegreeOfMembership();
            }

            return lowestDOM;
        }

        /// <summary>
        /// Calls "OrWithDegreeOfMembership" on all of the terms being ANDed
        /// </summary>
        /// <param name="value">The value we are trying to compare with</param>
        public override void OrWithDegreeOfMembership(float value)
        {
            // Used when an AND is a consequent: every member set receives the same value.
            foreach (FuzzyTerm term in FuzzyTerms)
            {
                term.OrWithDegreeOfMembership(value);
            }
        }
    }

    /// <summary>
    /// ORs together a multitude of other FuzzyTerms and obtains the maximum value using the GetDegreeOfMembership function
    /// </summary>
    public class FuzzyOr : FuzzyTerm
    {
        private List<FuzzyTerm> FuzzyTerms;

        /// <summary>
        /// Clones a FuzzyOr object
        /// </summary>
        /// <param name="other">The FuzzyOr we want to clone</param>
        public FuzzyOr(FuzzyOr other)
        {
            this.FuzzyTerms = new List<FuzzyTerm>();
            foreach (FuzzyTerm term in other.FuzzyTerms)
                this.FuzzyTerms.Add(term);
        }

        /// <summary>
        /// The constructor that allow you to create a FuzzyOr with 2 FuzzyTerms
        /// </summary>
        /// <param name="op1">The first FuzzyOr</param>
        /// <param name="op2">The second FuzzyOr</param>
        public FuzzyOr(FuzzyTerm op1, FuzzyTerm op2)
        {
            this.FuzzyTerms = new List<FuzzyTerm>();
            this.FuzzyTerms.Add(op1.Clone());
            this.FuzzyTerms.Add(op2.Clone());
        }

        /// <summary>
        /// The constructor that allow you to create a FuzzyOr with 3 FuzzyTerms
        /// </summary>
        /// <param name="op1">The first FuzzyOr</param>
        /// <param name="op2">The second FuzzyOr</param>
        /// <param name="op3">The third FuzzyOr</param>
        public FuzzyOr(FuzzyTerm op1, FuzzyTerm op2, FuzzyTerm op3)
        {
            this.FuzzyTerms = new List<FuzzyTerm>();
            this.FuzzyTerms.Add(op1.Clone());
            this.FuzzyTerms.Add(op2.Clone());
            this.FuzzyTerms.Add(op3.Clone());
        }

        /// <summary>
        /// The constructor that allow you to create a FuzzyOr with 4 FuzzyTerms
        /// </summary>
        /// <param name="op1">The first FuzzyOr</param>
        /// <param name="op2">The second FuzzyOr</param>
        /// <param name="op3">The third FuzzyOr</param>
        /// <param name="op4">The fourth FuzzyOr</param>
        public FuzzyOr(FuzzyTerm op1, FuzzyTerm op2, FuzzyTerm op3, FuzzyTerm op4)
        {
            this.FuzzyTerms = new List<FuzzyTerm>();
            this.FuzzyTerms.Add(op1.Clone());
            this.FuzzyTerms.Add(op2.Clone());
            this.FuzzyTerms.Add(op3.Clone());
            this.FuzzyTerms.Add(op4.Clone());
        }

        /// <summary>
        /// Calls the copy constructor which clones a FuzzyOr and returns it
        /// </summary>
        /// <returns>A clone of the FuzzyOr object</returns>
        public override FuzzyTerm Clone()
        {
            return new FuzzyOr(this);
        }

        /// <summary>
        /// Returns the maximum value of the member sets being ORed together
        /// </summary>
        /// <returns>The maximum value of the member sets being ORed together</returns>
        public override float GetDegreeOfMembership()
        {
            // Fuzzy OR is the maximum. For example, 0.7 OR 0.3 gives 0.7.
            float highestDOM = float.MinValue;

            foreach (FuzzyTerm term in FuzzyTerms)
            {
                if (term.GetDegreeOfMembership() > highestDOM)
                    highestDOM = term.GetDegreeOfMembership();
            }

            return highestDOM;
        }

        /// <summary>
        /// Does nothing; a FuzzyOr is not used as a consequent
        /// </summary>
        /// <param name="value">The value we are trying to compare with</param>
        public override void OrWithDegreeOfMembership(float value)
        {
        }
    }

    /// <summary>
    /// Defines a fuzzy rule: if Set A and Set B then Set C
    /// </summary>
    public class FuzzyRule
    {
        /// <summary>
        /// Both terms are kept by reference, not cloned.
        /// </summary>
        private FuzzyTerm Antecedent;
        private FuzzyTerm Consequent;

        /// <summary>
        /// Constructs a fuzzy rule taking in 2 FuzzyTerms
        /// </summary>
        /// <param name="antecedent">the antecedent or IF "condition"</param>
        /// <param name="consequent">the consequent or THEN "hypothesis"</param>
        public FuzzyRule(FuzzyTerm antecedent, FuzzyTerm consequent)
        {
            this.Antecedent = antecedent;
            this.Consequent = consequent;
        }

        /// <summary>
        /// Clears to 0 the DOM of the consequent set
        /// </summary>
        public void ClearDegreeOfMembership()
        {
            this.Consequent.ClearDegreeOfMembership();
        }

        /// <summary>
        /// Calculates the DOM of the antecedent and sends it to the output function via OrWithDegreeOfMembership
        /// </summary>
        public void Calculate()
        {
            // Firing never lowers a consequent. Several rules that hit the same set keep the
            // strongest result.
            this.Consequent.OrWithDegreeOfMembership(this.Antecedent.GetDegreeOfMembership());
        }
    }

    /// <summary>
    /// Base set. The representative value is the crisp point used when defuzzifying, and the
    /// membership degree is the value accumulated while rules fire.
    /// </summary>
    public class FuzzySet
    {

        protected float m_degreeOfMembership;
        protected float m_representativeValue;

        public FuzzySet(float representativeValue)
        {
            this.m_degreeOfMembership = 0;
            this.m_representativeValue = representativeValue;
        }

        /// <summary>
        /// Gets the DOM from a value, and only accepts DOM's greater than 0 and less than 1
        /// </summary>
        /// <param name="value">The DOM good be greater than 0 and less than 1</param>
        /// <returns>The DOM of a variable</returns>
        public float DegreeOfMembership
        {
            get { return m_degreeOfMembership; }
            // Values outside [0,1] are ignored silently, not clamped.
            set { if (value >= 0 && value <= 1)
                this.m_degreeOfMembership = value;
            }
        }

        /// <summary>
        /// Gets the FuzzySet's m_representativeValue variable
        /// </summary>
        /// <returns>The FuzzySet's m_representativeValue variable</returns>
        public float RepresentativeValue
        {
            get { return this.m_representativeValue; }
        }

        /// <summary>
        /// Calculates the DOM of a value in a member set
        /// </summary>
        /// <param name="value">Value we wish to compare to the member sets DOM</param>
        /// <returns>The DOM of a value in a member set</returns>
        public virtual float CalculateDegreeOfMembership(float value)
        {
            return 1f;
        }

        /// <summary>
        /// Allows you to take a DOM and compare it to the FuzzySets DOM variable. If the
        /// value passed in is greater than the local variable then the variable will update
        /// </summary>
        /// <param name="value">Value we wish to compare DOM's with</param>
        public void OrWithDegreeOfMembership(float value)
        {
            // Accumulating with max is why ClearDegreeOfMembership has to run before each
            // evaluation.
            if (value > this.m_degreeOfMembership)
	            this.m_degreeOfMembership = value;
        }

        /// <summary>
        /// Simply sets the FuzzySet's DOM variable to 0
        /// </summary>
        public void ClearDegreeOfMembership()
        {
            this.m_degreeOfMembership = 0;
        }
    }

/// <summary>
    /// Defines a FuzzySetLeftShoulder object
    /// </summary>
    public class FuzzySetLeftShoulder : FuzzySet
    {
        // the center of the sets horizontal
        private float Peak;

        // the distance from the center to the left of the set
        private float LeftOffset;

        // the distance from the center to the right of the set
        private float RightOffset;

        /// <summary>
        /// Constructs a FuzzySetLeftShoulder object contains three floats as specified
        /// </summary>
        /// <param name="peak">representative value passed to superconstructor. The center of the sets horizontal</param>
        /// <param name="left">the distance from peak to the left of the set</param>
        /// <param name="right"> the distance from the peak to the right of the set</param>
        public FuzzySetLeftShoulder(float peak, float left, float right) : base ((peak - left + peak) / 2)
        {
            this.Peak = peak;
            this.LeftOffset = left;
            this.RightOffset = right;
        }

        /// <summary>
        /// Calculates the DOM of passed in variable and returns it as a float
        /// </summary>
        /// <param name="value">Calculates the DOM of this value in the member set</param>
        /// <returns>A float of the DOM for a FuzzySetLeftShoulder member set</returns>
        public override float CalculateDegreeOfMembership(float value)
        {
            // test for the case where the left or right offsets are zero
            // (maintaining the set's shape)
	        if (  ((RightOffset == 0) && (Peak == value)) 
               || ((LeftOffset == 0) && (Peak == value)) )
            {
                return 1;
            }

	        // find DOM if given x is between center and RHS
	        if ((value >= Peak) 
                && (value < (Peak + RightOffset)))
	        {
                // Falls from 1 at the peak to 0 at peak + right. For example, peak 20, right 10
                // and value 25 give 0.5.
                float grad = 1f / -RightOffset;
                
                return grad * (value - Peak) + 1;
	        } 
                // find DOM if given x is between left and center
	        else if ((value < Peak) 
                && (value >= (Peak - LeftOffset))) 
	        {
                return 1f;
            }
	
	        // out of range of this FLV, return zero
	        else
	        {
                return 0f;
            }
        }
    }

    /// <summary>
    /// Defines a FuzzySetRightShoulder object
    /// </summary>
    public class FuzzySetRightShoulder : FuzzySet
    {
        // the center of the sets horizontal
        private float Peak;

        // the distance from the center to the left of the set
        private float LeftOffset;

        // the distance from the center to the right of the set
        private float RightOffset;

        /// <summary>
        /// Constructs a FuzzySetRightShoulder object contains three floats as specified
        /// </summary>
        /// <param name="peak">representative value passed to superconstructor. The center of the sets horizontal</param>
        /// <param name="left">the distance from peak to the left of the set</param>
        /// <param name="right"> the distance from the peak to the right of the set</param>
        public FuzzySetRightShoulder(float peak, float left, float right) : base((peak + right + peak) / 2f)
        {
            this.Peak = peak;
            this.LeftOffset = left;
            this.RightOffset = right;
        }


        /// <summary>
        /// Calculates the DOM of passed in variable and returns it as a float
        /// </summary>
        /// <param name="value">Calculates the DOM of this value in the member set</param>
        /// <returns>A float of the DOM for a FuzzySetRightShoulder member set</returns>
        public override float CalculateDegreeOfMembership(float value)
        {
            // test for the case where the left or right offsets are zero
            // (maintaining the set's shape)
	        if (  ((RightOffset == 0f) && (Peak == value)) 
               || ((LeftOffset == 0f) && (Peak == value)) )
            {
                return 1f;
            }

	        // find DOM if given x is between left and center
	        if ((value <= Peak) 
                && (value > Peak - LeftOffset))
	        {
                // Rises from 0 at peak - left to 1 at the peak. For example, peak 20, left 10 and
                // value 15 give 0.5.
                float grad = 1f / LeftOffset;
                return grad * (value - (Peak - LeftOffset));
	        }
                // find DOM if given x is between center and RHS
	        else if ((value > Peak) 
                && (value <= (Peak + RightOffset))) 
	        {
                return 1f;
            }
		
	        // out of range of this FLV, return zero
	        else
	        {
                return 0f;
            }
        }
    }

    /// <summary>
    /// Defines the FuzzySetSingleton object
    /// </summary>
    public class FuzzySetSingleton : FuzzySet
    {
        // the center of the sets horizontal
        private float Peak;

        // the distance from the center to the left of the set
        private float LeftOffset;

        // the distance from the center to the right of the set
        private float RightOffset;

        /// <summary>
        /// Constructs a FuzzySetSingleton object that contains 3 floats and passes the
        /// representative value from the Peak variable up to the member set
        /// </summary>
        /// <param name="peak">the center of the sets horizontal</param>
        /// <param name="left">the distance from peak to the left of the set</param>
        /// <param name="right">the distance from the peak to the right of the set</param>
        public FuzzySetSingleton(float peak, float left, float right) : base(peak)
        {
            this.Peak = peak;
            this.LeftOffset = left;
            this.RightOffset = right;
        }

        /// <summary>
        /// Determines if a object is within the singleton
        /// </summary>
        /// <param name="value">Value of the DOM we want to check</param>
        /// <returns>A float of either 1 or 0 depending on if the object is within the Peak or not</returns>
        public override float CalculateDegreeOfMembership(float value)
        {
            // Both ends are inclusive. Membership is 1 inside the range and 0 outside it, with no
            // slope.
            if (value >= Peak - LeftOffset 
                && value <= Peak + RightOffset) {

                return 1;
            }
            // out of range
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Defines a FuzzySetTriangle object
    /// </summary>
    public class FuzzySetTriangle : FuzzySet
    {
        // the center of the sets horizontal
        private float Peak;

        // the distance from the center to the left of the set
        private float LeftOffset;

        // the distance from the center to the right of the set
        private float RightOffset;

        /// <summary>
        /// Constructs a FuzzySetTriangle object contains three floats as specified
        /// </summary>
        /// <param name="peak">representative value passed to superconstructor. The center of the sets horizontal</param>
        /// <param name="left">the distance from peak to the left of the set</param>
        /// <param name="right"> the distance from the peak to the right of the set</param>
        public FuzzySetTriangle(float peak, float left, float right) : base (peak)
        {
            this.Peak = peak;
            this.LeftOffset = left;
            this.RightOffset = right;
        }

        /// <summary>
        /// Calculates the DOM of passed in variable and returns it as a float
        /// </summary>
        /// <param name="value">Calculates the DOM of this value in the member set</param>
        /// <returns>A float of the DOM for a FuzzySetTriangle member set</returns>
        public override float CalculateDegreeOfMembership(float value)
        {
            // test for the case where the left or right offsets are zero
            // (maintaining the set's shape)
	        if (  ((RightOffset == 0f) && (Peak == value)) 
               || ((LeftOffset == 0f) && (Peak == value)) )
            {
                return 1f;
            }

	        // find DOM if given x is between left and center
	        if ((value <= Peak) 
                && (value >= Peak - LeftOffset))
	        {
                // The left slope rises to 1 at the peak. For example, peak 10, left 4 and value 8
                // give 0.5.
                float grad = 1f/LeftOffset;
                return grad * (value - (Peak - LeftOffset));
	        }
                // find DOM if given x is between center and RHS
	        else if ((value > Peak) 
                && (value < Peak + RightOffset)) 
	        {
                float grad = 1f/-RightOffset;
                // The right slope falls to 0 at peak + right. For example, peak 10, right 4 and
                // value 11 give 0.75.
                return grad * (value-Peak) + 1;
            }
		
	        // out of range of this FLV, return zero
	        else
	        {
                return 0f;
            }
        }
    }

    /// <summary>
    /// Defines a hedge operator used in the modification of a FuzzyTerm
    /// </summary>
    public enum Hedge
    {
        Very,
        Fairly,
        Normal,
        /// <summary>
        /// FzSet does not handle this value, so it falls through to the unmodified degree.
        /// </summary>
        SomewhatSharp
    }

    /// <summary>
    /// The FzSet derived from FuzzyTerm references a fuzzy set and a hedge. A hedge is 
    /// something that can be used to modify the shape of a fuzzy set.
    /// </summary>
    public class FzSet : FuzzyTerm
    {
        private FuzzySet FuzzySet;
        private Hedge Hedge;

        /// <summary>
        /// Constructs a FzSet with the FuzzySet we want to use and and a you an optional hedge modifier
        /// </summary>
        /// <param name="set">The FuzzySet we wish to work with</param>
        /// <param name="hedge">An optional hedge we want to apply</param>
        public FzSet(FuzzySet set, Hedge hedge)
        {
            this.FuzzySet = set;
            this.Hedge = hedge;
        }

        /// <summary>
        /// Clones this FzSet with the same FuzzySet and Hedge
        /// </summary>
        /// <returns>A clone of the FzSet object</returns>
        public override FuzzyTerm Clone()
        {
            // The clone shares the same FuzzySet. That lets terms built inside rules write into
            // the sets that defuzzification later reads.
            return new FzSet(this.FuzzySet, this.Hedge);
        }

        /// <summary>
        /// The DOM for a FuzzyTerm which is from a FuzzyVariable with the optional Hedge being used if desired.
        /// </summary>
        /// <returns>A DOM for a specific FuzzyTerm with a optional Hedge</returns>
        public override float GetDegreeOfMembership()
        {
            switch (this.Hedge)
            {
		        case Hedge.Very:
                    // Very squares the degree, so 0.6 becomes 0.36.
                    return this.FuzzySet.DegreeOfMembership * this.FuzzySet.DegreeOfMembership;

		        case Hedge.Fairly:
                    // Fairly takes the square root, so 0.36 becomes 0.6.
                    return (float)Math.Sqrt(this.FuzzySet.DegreeOfMembership);

		        case Hedge.Normal:
		        default:
                    return this.FuzzySet.DegreeOfMembership;
            }
        }

        /// <summary>
        /// Updates the DOM of a member set to 0
        /// </summary>
        public override void ClearDegreeOfMembership()
        {
            this.FuzzySet.ClearDegreeOfMembership();
        }

        /// <summary>
        /// Compares the DOm of objects and updates the DOM of a member set if the passed in DOM is greater than the member sets DOM
        /// </summary>
        /// <param name="value">DOM tha wish to compare to sets DOM</param>
        public override void OrWithDegreeOfMembership(float value)
        {

            switch (this.Hedge)
            {
		        case Hedge.Very:
                    // The same hedge is applied on the way into the set as on the way out.
                    this.FuzzySet.OrWithDegreeOfMembership(value * value);
		            break;

		        case Hedge.Fairly:
                    this.FuzzySet.OrWithDegreeOfMembership((float)Math.Sqrt(value));
		            break;

		        case Hedge.Normal:
		        default:
                    this.FuzzySet.OrWithDegreeOfMembership(value);
		            break;
            }
        }
    }

    public abstract class FuzzyTerm
    {
        public FuzzyTerm() { }

        /// <summary>
        /// Clones the FuzzyTerm
        /// </summary>
        /// <returns>A FuzzyTerm clone</returns>
        public abstract FuzzyTerm Clone();

        /// <summary>
        /// Gets the DOM of a FuzzyTerm
        /// </summary>
        /// <returns>Returns 0, by default</returns>
        public virtual float GetDegreeOfMembership()
        {
            return 0f;
        }

        /// <summary>
        /// Does nothing, by default
        /// </summary>
        public virtual void ClearDegreeOfMembership()
        {
            
        }

        /// <summary>
        /// Useable OR method that takes the DOM variable within FzSet and compares it against the passed in DOM
        /// and the larger DOM is selected and that will be used going forward
        /// </summary>
        /// <param name="value">Value to be compared with</param>
        public abstract void OrWithDegreeOfMembership(float value);

        
    }
}
