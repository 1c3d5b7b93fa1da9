/*
 * Gives each WaveApproximationType value a display label and stores those values as NetworkData.
 * The label comes from the value's Description attribute, or from its name if it has none; the
 * store has interpolation turned off.
 */
using System;
using System.Reflection;
using LANNOLOR.Mike1D.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    public static class WaveApproximationTypeDescription
    {
        public static string GetDescription(this WaveApproximationType currentEnum)
        {
            // Reads the Description attribute on the enum field whose name matches the value.
            DescriptionAttribute desc = (DescriptionAttribute)System.Attribute.GetCustomAttribute(currentEnum.GetType().GetField(currentEnum.ToString()), typeof(DescriptionAttribute));
            if (desc == null)
                return currentEnum.ToString();
            return desc.Description;
        }
    }

    ///<summary>
    /// Stores Wave Approximation.
    ///</summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class WaveApproximation : NetworkData<WaveApproximationType>
    {
        ///<summary>Creates new instance of WaveApproximation - with default values</summary>
        public WaveApproximation()
        {
            // An enum value cannot be averaged between locations, so interpolation stays off.
            CanInterpolate = false;
            ExtrapolationDistance = 0.01;
        }
    }
}
