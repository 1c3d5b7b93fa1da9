/*
 * Holds the flow-resistance settings of a cross section: a formulation, a distribution that fixes
 * how resistance varies with depth, and the values each case uses. The ResistanceDistribution
 * setter derives the depth dependence. GetNonTabulatedResistanceValue and its derivative use that
 * dependence to choose between a constant value and an exponential blend from a bottom value to a
 * top value. ResistanceValue also keeps a copy as the initial value, so Control can change the
 * live value during calibration and ResetControlledState can restore it. Static helpers
 * interpolate two settings linearly and convert arrays of Manning's n to Manning's M.
 */
using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// This is the class for the flow resistance parameters.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class FlowResistance : IExtensibleDataObject, ICloneable
    {
        #region private members

        [DataMember(Name = "ResistanceFormulation")]
        private Generic.ResistanceFormulation _resistanceFormulation;

        [DataMember(Name = "ResistanceDistribution")]
        private Generic.ResistanceDistribution _resistanceDistribution = Generic.ResistanceDistribution.Constant;

        /// <summary>
        /// Derived from the distribution in the ResistanceDistribution setter; it is not a data
        /// member, so that setter is the only place it is assigned.
        /// </summary>
        private Generic.ResistanceDepthDependence _resistanceDepthDependence;

        [DataMember(Name = "ResistanceValue")]
        private double _resistanceValue = 1;

        /// <summary>
        /// Copy of the value last set through ResistanceValue or restored after deserialization;
        /// ResetControlledState restores the live value from it.
        /// </summary>
        private double _initialResistanceValue;


        [DataMember(Name = "ResistanceVegetationValue")]
        private double _resistanceVegetationValue = 1;

        [DataMember(Name = "ResistanceLeftHighFlow")]
        public double ResistanceLeftHighFlow = 1;

        [DataMember(Name = "ResistanceRightHighFlow")]
        public double ResistanceRightHighFlow = 1;

        [DataMember(Name = "ResistanceLowFlow")]
        public double ResistanceLowFlow = 1;


        [DataMember(Name = "ResistanceExpDepExponent")]
        private double _resistanceExpDepExponent = 1;

        [DataMember(Name = "ResistanceTopValue")]
        private double _resistanceTopValue = 1;


#pragma warning disable 414
        private ExtensionDataObject theData;
#pragma warning restore 414

        #endregion

        public Generic.ResistanceFormulation Formulation
        {
            get
            {
                return _resistanceFormulation;
            }
            set
            {
                _resistanceFormulation = value;
            }
        }

        public Generic.ResistanceDistribution ResistanceDistribution
        {
            get
            {
                return _resistanceDistribution;
            }
            set
            {
                _resistanceDistribution = value;
                
                // Setting the distribution also sets the depth dependence. Constant gives
                // Constant, ExponentVarying gives Exponent, any other value whose integer form
                // lies from 0 to 2 gives Tabulated, and anything outside that range throws.
                switch (_resistanceDistribution)
                {
                    case Generic.ResistanceDistribution.Constant:
                        _resistanceDepthDependence = Generic.ResistanceDepthDependence.Constant;
                        break;
                    case Generic.ResistanceDistribution.ExponentVarying:
                        _resistanceDepthDependence = Generic.ResistanceDepthDependence.Exponent;
                        break;
                    default:
                        if ((int)_resistanceDistribution < 0 || (int)_resistanceDistribution > 2)
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                        _resistanceDepthDependence = Generic.ResistanceDepthDependence.Tabulated;
                        break;

                }
            }
        }

        public Generic.ResistanceDepthDependence DepthDependence
        {
            get
            {
                return _resistanceDepthDependence;
            }
        }

        public double ResistanceValue
        {
            get { return _resistanceValue; }
            set 
            { 
                _resistanceValue = value;
                // Every assignment here also moves the restore point used by ResetControlledState,
                // whereas Control changes only the live value.
                _initialResistanceValue = value;
            }
        }

        public double ResistanceVegetationValue
        {
            get { return _resistanceVegetationValue; }
            set { _resistanceVegetationValue = value; }
        }

        public double ExpDepExponent
        {
            get { return _resistanceExpDepExponent; }
            set { _resistanceExpDepExponent = value; }
        }

        public double ResistanceTopValue
        {
            get { return _resistanceTopValue; }
            set { _resistanceTopValue = value; }
        }

        /// <summary>
        /// Fills the values for exponent dependence but leaves the distribution itself unchanged.
        /// bottomValue goes through the ResistanceValue setter, so it also becomes the initial
        /// value.
        /// </summary>
        public void SetExponentValues(double exponent, double bottomValue, double topValue)
        {
            _resistanceExpDepExponent = exponent;
            ResistanceValue = bottomValue;
            _resistanceTopValue = topValue;
        }

        public bool IsTabulated()
        {
            return _resistanceDepthDependence == Generic.ResistanceDepthDependence.Tabulated;
        }

        /// <summary>
        /// Height is the depth at which the top value is reached, and it must be in the same units
        /// as depth.
        /// </summary>
        public double GetNonTabulatedResistanceValue(double depth, double height)
        {
            if (_resistanceDepthDependence == Generic.ResistanceDepthDependence.Constant)
            {
                return _resistanceValue;
            }
            if (_resistanceDepthDependence == Generic.ResistanceDepthDependence.Exponent)
            {
                if (depth > height)
                {
                    return _resistanceTopValue;
                }
                // Example: bottom 30, top 40, exponent 2, depth 1 and height 2 give 30 + 10 *
                // 0.5^2 = 32.5. With exponent 1 the blend is linear in depth.
                return _resistanceValue + (_resistanceTopValue - _resistanceValue) * Math.Pow(depth / height, _resistanceExpDepExponent);
            }
            // Reached only when the depth dependence is Tabulated.
            throw new Exception("Resistance Depth dependence is tabulated. Value not available through GetNonTabulatedResistanceValue.");
        }

        public double GetNonTabulatedResistanceDerivative(double depth, double height)
        {
            if (_resistanceDepthDependence == Generic.ResistanceDepthDependence.Constant)
            {
                return 0;
            }
            if (_resistanceDepthDependence == Generic.ResistanceDepthDependence.Exponent)
            {
                // The derivative of the exponent blend with respect to depth, p / height * (top -
                // bottom) * (depth / height)^(p - 1). With bottom 30, top 40, p 2, depth 1 and
                // height 2 it is 2 / 2 * 10 * 0.5 = 5.
                return _resistanceExpDepExponent / height * (_resistanceTopValue - _resistanceValue) * Math.Pow(depth / height, _resistanceExpDepExponent - 1);
            }
            throw new Exception("Resistance Depth dependence is tabulated. Value not available through GetNonTabulatedResistanceValue.");
        }

        /// <summary>
        /// Only constant and exponent distributions are restricted to Manning's M or Chezy; any
        /// other distribution passes with any formulation.
        /// </summary>
        public void Validate()
        {
            if (_resistanceDistribution == Generic.ResistanceDistribution.ExponentVarying || _resistanceDistribution == Generic.ResistanceDistribution.Constant)
            {
                if (_resistanceFormulation != Generic.ResistanceFormulation.Manning_M &&
                    _resistanceFormulation != Generic.ResistanceFormulation.Chezy)
                {
                    throw new Generic.Mike1DException("A resistance with constant or exponent depth dependence must be Mannings M or Chezy. Not supported for: " +
                                             _resistanceDistribution.ToString());
                }
            }
        }


        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds data members that the serializer did not recognise, so they are written back the
        /// next time the object is serialized.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get
            {
                return theData;
            }
            set
            {
                theData = value;
            }
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // ResistanceValue is copied through its setter, so the copy's initial value equals
            // this object's current value, not its stored initial value. Extension data is not
            // copied. Assigning the distribution also sets the copy's depth dependence.
            return new FlowResistance
            {
                Formulation = this.Formulation,
                ResistanceDistribution = this.ResistanceDistribution,
                ResistanceValue = this.ResistanceValue,
                ResistanceVegetationValue = this.ResistanceVegetationValue,
                ResistanceTopValue = this.ResistanceTopValue,
                ExpDepExponent = this.ExpDepExponent,
                ResistanceLeftHighFlow = this.ResistanceLeftHighFlow,
                ResistanceRightHighFlow = this.ResistanceRightHighFlow,
                ResistanceLowFlow = this.ResistanceLowFlow
            };
        }

        #endregion

        /// <summary>
        /// Blends two settings with weight afterRatio on after and 1 - afterRatio on before. It
        /// returns null if either argument is null and throws if their formulations differ.
        /// </summary>
        public static FlowResistance Interp(FlowResistance before, FlowResistance after, double afterRatio)
        {
            if ((before == null) || (after == null))
            {
                return null;
            }
            var ret = new FlowResistance();

            if (before.Formulation == after.Formulation)
            {
                ret.Formulation = before.Formulation;
            }
            else
            {
                throw new Generic.Mike1DException("Can not interpolate in FlowResistance with different Resistence formulations: " +
                                         before.Formulation.ToString() + " and " + after.Formulation.ToString());
            }

            // Example: before 30, after 40 and afterRatio 0.25 give 0.75 * 30 + 0.25 * 40 = 32.5.
            // The setter also sets the initial value, which the separate blend of initial values
            // below then overwrites.
            ret.ResistanceValue = (1 - afterRatio) * before.ResistanceValue +
                                  afterRatio * after.ResistanceValue;
            ret.ResistanceVegetationValue = (1 - afterRatio) * before.ResistanceVegetationValue +
                                    afterRatio * after.ResistanceVegetationValue;
            ret.ResistanceLowFlow = (1 - afterRatio) * before.ResistanceLowFlow +
                                  afterRatio * after.ResistanceLowFlow;
            ret.ResistanceRightHighFlow = (1 - afterRatio) * before.ResistanceRightHighFlow +
                                    afterRatio * after.ResistanceRightHighFlow;
            ret.ResistanceLeftHighFlow = (1 - afterRatio) * before.ResistanceLeftHighFlow +
                                   afterRatio * after.ResistanceLeftHighFlow;
            ret.ResistanceTopValue = (1 - afterRatio) * before.ResistanceTopValue +
                                     afterRatio * after.ResistanceTopValue;
            ret.ExpDepExponent = (1 - afterRatio) * before.ExpDepExponent +
                                 afterRatio * after.ExpDepExponent;

            // The stored initial values are blended on their own, so ResetControlledState on the
            // result returns to the blend of both initial values rather than of their current
            // values.
            ret._initialResistanceValue = (1 - afterRatio) * before._initialResistanceValue +
                                          afterRatio * after._initialResistanceValue;

            // The distribution is set after the numbers, and its setter changes only the depth
            // dependence, so the values blended above are kept.
            if (before.ResistanceDistribution == after.ResistanceDistribution)
            {
                ret.ResistanceDistribution = before.ResistanceDistribution;
            }
            else if ((before.ResistanceDistribution == Generic.ResistanceDistribution.Constant)
                && (after.ResistanceDistribution == Generic.ResistanceDistribution.ExponentVarying))
            {
                // The constant side is treated as exponent dependence with exponent 1 and a top
                // value equal to its constant, so the result varies by exponent. Example: before
                // is constant 30, after has exponent 2 and top 50, and afterRatio 0.5 gives
                // exponent 1.5 and top 40.
                ret.ResistanceDistribution = Generic.ResistanceDistribution.ExponentVarying;
                // A depth and height of 0 work here because the constant branch returns the value
                // without dividing.
                var bottomValue = before.GetNonTabulatedResistanceValue(0, 0);
                ret.ExpDepExponent = (1 - afterRatio) * 1 +
                                 afterRatio * after.ExpDepExponent;
                ret.ResistanceTopValue = (1 - afterRatio) * bottomValue +
                                 afterRatio * after.ResistanceTopValue;
            }
            else if ((after.ResistanceDistribution == Generic.ResistanceDistribution.Constant)
                && (before.ResistanceDistribution == Generic.ResistanceDistribution.ExponentVarying))
            {
                // The mirror case, with the constant on the after side and exponent 1 weighted by
                // afterRatio.
                ret.ResistanceDistribution = Generic.ResistanceDistribution.ExponentVarying;
                var bottomValue = after.GetNonTabulatedResistanceValue(0, 0);
                ret.ExpDepExponent = (1 - afterRatio) * before.ExpDepExponent +
                                 afterRatio * 1;
                ret.ResistanceTopValue = (1 - afterRatio) * before.ResistanceTopValue +
                                 afterRatio * bottomValue;
            }
            else
            {
                // Any other mismatch, such as one involving a tabulated side, keeps before's
                // distribution.
                ret.ResistanceDistribution = before.ResistanceDistribution;
            }

            return ret;
        }

        /// <summary>
        /// Converts flow resistance values to a standard resistance formulation
        /// <param name="currentFormulation">Current water resistance formulation</param>
        /// <param name="newFormulation">The formulation to be converted to</param>
        /// <param name="currentResistances">List of current flow resistance values</param>
        /// <param name="newResistances">List of new flow resistance values</param>
        /// <param name="hydraulicRadii">Hydraulicradii values needed for converting resistances</param>
        /// <returns>
        /// Returns true if the resistances were converted, false if not
        /// </returns>
        /// </summary>
        public static bool ConvertToStandardResistances(Generic.ResistanceFormulation currentFormulation,
            out Generic.ResistanceFormulation newFormulation, double[] currentResistances, ref double[] newResistances, double[] hydraulicRadii)
        {
            // Manning's n is the only formulation with a standard target here; it maps to
            // Manning's M, and every other formulation stays as it is.
            newFormulation = currentFormulation;

            if (currentFormulation == Generic.ResistanceFormulation.Manning_n)
            {
                newFormulation = Generic.ResistanceFormulation.Manning_M;
            }

            /*
             * Return false if there is no conversion to be done
             */
            if (newFormulation == currentFormulation)
            {
                // No copy is made: newResistances then refers to the same array as
                // currentResistances, so later writes to either show in both.
                newResistances = currentResistances;
                return false;
            }

            if (newResistances == null)
            {
                // An array supplied by the caller is reused and must be at least as long as
                // currentResistances.
                newResistances = new double[currentResistances.Length];
            }

            return ConvertResistances(currentFormulation, newFormulation, currentResistances, ref newResistances, hydraulicRadii);
        }


        /// <summary>
        /// Converts flow resistance values from one resistance formulation to another
        /// <param name="currentFormulation">Current water resistance formulation</param>
        /// <param name="newFormulation">The formulation to be converted to</param>
        /// <param name="currentResistances">List of current flow resistance values</param>
        /// <param name="newResistances">List of new flow resistance values</param>
        /// <param name="hydraulicRadii">Hydraulicradii values needed for converting resistances</param>
        /// <returns>
        /// Returns true if the resistances were converted, false if not
        /// </returns>
        /// </summary>
        public static bool ConvertResistances(Generic.ResistanceFormulation currentFormulation,
            Generic.ResistanceFormulation newFormulation, double[] currentResistances, ref double[] newResistances, double[] hydraulicRadii)
        {
            // Only the pair Manning's n to Manning's M is handled; any other pair returns false
            // and leaves newResistances unchanged.
            int lResistances = currentResistances.Length;

            // Converting from Manning's n to M (or Manning)
            if (currentFormulation == Generic.ResistanceFormulation.Manning_n && newFormulation == Generic.ResistanceFormulation.Manning_M)
            {
                for (int i = 0; i < lResistances; i++)
                {
                    // Each value is converted on its own by Hydraulics.Manningsn2ManningsM.
                    newResistances[i] = Hydraulics.Manningsn2ManningsM(currentResistances[i]);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// A controller on the resistance - used for calibration
        /// </summary>
        /// <param name="timeN"></param>
        /// <param name="timeNp1"></param>
        /// <param name="controlStrategyId"></param>
        public void Control(DateTime timeN, DateTime timeNp1, double newValue, int controlStrategyId)
        {
            // Only the live value changes; the initial value stays, so ResetControlledState can
            // undo the control.
            this._controlStategyId = controlStrategyId;
            _resistanceValue = newValue;
        }

        private int _controlStategyId;

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Deserialization writes the field directly, without the ResistanceValue setter, so
            // the initial value is copied here to keep the reset point equal to the loaded value.
            _initialResistanceValue = _resistanceValue;
        }

        /// <summary>
        /// ResetControlledState
        /// </summary>
        public void ResetControlledState()
        {
            // Restores the value set last through ResistanceValue, by deserialization or by
            // Interp.
            _resistanceValue = _initialResistanceValue;
        }
    }

}
