using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    /// <summary>
    /// Dual COM interface. Changing member order or signatures breaks existing COM clients.
    /// </summary>
    [ComVisible(true), Guid("50717D92-772E-4992-9963-100752FA4CAF"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IHeadLossParameterSet
    {
        /// <summary>
        /// The unique ID
        /// </summary>
        string ID { get; set; }

        /// <summary>
        /// The general headloss calculation method
        /// </summary>
        HeadLossCalculationMethod HeadLossCalculationMethod { get; set; }

        /// <summary>
        /// The global headloss coefficient type. This might change for each side.
        /// </summary>
        LossCoefficientTypes LossCoefficientType { get; set; }

        /// <summary>
        /// The global headloss coefficient
        /// </summary>
        double LossCoefficient { get; set; }

        /// <summary>
        /// Generic rule to use for calculating the effective flow area at slot and cross-section. The estimation type might set individually for each structure, side and slot
        /// </summary>
        EffectiveFlowAreaEstimationTypes EffectiveFlowAreaEstimationType { get; set; }
    }
}
