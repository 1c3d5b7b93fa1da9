using System;
using System.Diagnostics;
using System.Linq;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// This class is a "snap on function" to be utilized for processed cross sections with relatively thin top.
    /// There is an interface level (defaulted to 0.95 of the top level) before which everything is unchanged.
    /// After the interface level there is "slotted" top, so that the top gets storage width equal to
    /// a fraction of maximum width.
    /// </summary>
    class XSPolygonProcessedTopSlotter
    {
        /// <summary>
        /// The original levels
        /// </summary>
        internal double[] _orilevels;
        /// <summary>
        /// The original widths
        /// </summary>
        internal double[] _oriwidths;
        /// <summary>
        /// The original areas
        /// </summary>
        internal double[] _oriareas;
        /// <summary>
        /// The original flow areas
        /// </summary>
        internal double[] _oriflowareas;
        /// <summary>
        /// The original additional areas
        /// </summary>
        internal double[] _oriaddareas;
        /// <summary>
        /// The original radii
        /// </summary>
        internal double[] _oriradii;
        /// <summary>
        /// The original resistence
        /// </summary>
        internal double[] _oriresist;
        /// <summary>
        /// If is has processed before, then true
        /// </summary>
        private bool _hasProcessed;
        /// <summary>
        /// The cross section to process
        /// </summary>
        private XSBaseRaw _xsToProcess;

        /// <summary>
        /// Initializes a new instance of the <see cref="XSPolygonProcessedTopSlotter"/> class.
        /// </summary>
        /// <param name="xsToProcess">The cross section to process.</param>
        public XSPolygonProcessedTopSlotter(XSBaseRaw xsToProcess)
        {
            _xsToProcess = xsToProcess;
        }

        /// <summary>
        /// Reverts the changes done by the processor.
        /// Works if the Process has been called at least once after instantiation.
        /// </summary>
        public void Revert()
        {
            // Until Process has run, these arrays are null and get passed on as they are.
            _xsToProcess.SetAllProcessedValues(_orilevels, _oriwidths, _oriflowareas, _oriradii, _oriresist, _oriaddareas);
            _hasProcessed = false;
        }

        /// <summary>
        /// Adds a narrow slot above the existing table. It first reshapes the top conveyance to
        /// avoid a drop near the top, then narrows the width exponentially above the slot level and
        /// adds NumberOfSlotLevels extra levels. It runs only once until Revert is called.
        /// </summary>
        public void Process()
        {
            XSBaseRaw xs = _xsToProcess;
            if (_hasProcessed) return;

            // For the slot top
            _hasProcessed = true;

            // The current height in zero points
            double currHeight = xs.ProcessedLevels[xs.ProcessedLevels.Length - 1] - xs.ProcessedLevels[0];
            // The height is reset to the span of the processed levels, measured from the lowest
            // level.
            xs.Height = currHeight;

            // Find the max storage with
            double maxWidth = 0.0;
            foreach (var w in xs.ProcessedStorageWidths)
            {
                if (w > maxWidth) maxWidth = w;
            }

            // Storage width cannot be smaller than this value at the slot height
            double lastTopStorageWidth = TopWidthFraction * maxWidth;

            // Modify the top radii. The top means the fraction of area
            var zeroR23 = xs.ProcessedFlowAreas[xs.NumberOfProcessedLevels - 1] *
                          Math.Pow(xs.ProcessedRadii[xs.NumberOfProcessedLevels - 1], 2d / 3d);

            // Stays -1 if no level reaches the threshold. In that case the conveyance reshaping is
            // skipped.
            int firstZero = -1;
            var radiiBeforeReshape = (double[])xs.ProcessedRadii.Clone();
            var lastValidR23 = zeroR23;

            for (int i = 0; i < xs.NumberOfProcessedLevels; i++)
            {
                var R23 = xs.ProcessedFlowAreas[i] * Math.Pow(xs.ProcessedRadii[i], 2d / 3d);
                // The first level whose A·R^(2/3) reaches 95 % of the top value (with the default
                // fraction). If that is level 0, then i-1 is -1 and the array read fails.
                if (R23 >= zeroR23 * (1.0 - InterfaceHeightFraction))
                {
                    firstZero = i - 1;
                    lastValidR23 = xs.ProcessedFlowAreas[i - 1] * Math.Pow(xs.ProcessedRadii[i - 1], 2d / 3d);
                    break;
                }
            }

            if (firstZero != -1)
            {
                // Take an area proportional "stretch" R23 start for the top values
                var newR23 = new double[xs.NumberOfProcessedLevels];
                if (firstZero + 2 < xs.NumberOfProcessedLevels - 1)
                {
                    for (int i = firstZero; i < xs.NumberOfProcessedLevels; i++)
                    {
                        // Conveyance rises linearly from the last valid level up to the top value,
                        // so the top band can never have a conveyance below it.
                        newR23[i] = lastValidR23 + (zeroR23 - lastValidR23) * (i - firstZero)
                                    / (xs.NumberOfProcessedLevels - 1.0 - firstZero);
                    }
                }
                else
                {
                    for (int i = firstZero; i < xs.NumberOfProcessedLevels; i++)
                    {
                        newR23[i] = xs.ProcessedFlowAreas[i] * Math.Pow(xs.ProcessedRadii[i], 2d / 3d);
                    }
                }

                // Just below the interface, conveyance is blended with a quadratic in height so
                // the slope joins smoothly. This step reads index firstZero-1, so it needs
                // firstZero >= 1.
                if (firstZero >= 1 && firstZero + 2 < xs.NumberOfProcessedLevels - 1)
                {
                    // A root function stretch for the one level before
                    newR23[firstZero - 1] = (xs.ProcessedFlowAreas[firstZero - 1] *
                                             Math.Pow(xs.ProcessedRadii[firstZero - 1], 2d / 3d));
                    var origDiff = newR23[firstZero + 2] - newR23[firstZero - 1];
                    var HDiff = xs.ProcessedLevels[firstZero + 2] - xs.ProcessedLevels[firstZero - 1];
                    if (HDiff > 0.00000001)
                    {
                        for (int i = firstZero + 2; i >= firstZero - 1; i--)
                        {
                            var HPart = xs.ProcessedLevels[firstZero + 2] - xs.ProcessedLevels[i];
                            var reduction = origDiff * (HPart / HDiff) * (HPart / HDiff);
                            newR23[i] = newR23[firstZero + 2] - reduction;
                        }
                    }
                }

                // Convert back to radii
                for (int i = firstZero; i < xs.NumberOfProcessedLevels; i++)
                {
                    // The blended A·R^(2/3) is converted back to a radius, R = (K/A)^1.5.
                    xs.ProcessedRadii[i] = Math.Pow(newR23[i] / xs.ProcessedFlowAreas[i], 1.5);
                }
            }

            // The slot starts a width-dependent distance below the top, but never lower than 90 %
            // of the height.
            var slotStart = currHeight - InterfaceHeightFraction * maxWidth;
            if (slotStart < 0.9 * currHeight)
            {
                slotStart = 0.9 * currHeight;
            }

            var slotLevel = xs.BottomLevel + slotStart;

            // Start slotting
            var originalLevelCount = xs.NumberOfProcessedLevels;

            // Save the processed values that will be put into the new processed table
            _orilevels = xs.ProcessedLevels;
            _oriwidths = xs.ProcessedStorageWidths;
            _oriareas = xs.ProcessedAreas;
            _oriflowareas = xs.ProcessedFlowAreas;
            _oriradii = xs.ProcessedRadii;
            _oriresist = xs.ProcessedResistanceFactors;
            _oriaddareas = xs.ProcessedAdditionalSurfaceAreas;

            // If no level reaches the slot level, this index equals the array length, and the
            // width lookup just below reads past the end.
            var slotStartIndex = _orilevels.Length;
            for (int i = 1; i < _orilevels.Length; i++)
            {
                if (_orilevels[i] >= slotLevel)
                {
                    slotStartIndex = i;
                    break;
                }
            }

            // Storage width inclination at processed points where the modification will start
            var inclination = -(_oriwidths[slotStartIndex] - _oriwidths[slotStartIndex - 1]) / (_orilevels[slotStartIndex] - _orilevels[slotStartIndex - 1]);
            if (inclination < 2.1)
            {
                // Cannot have too small inclination as the formula with exponential will be too quick decrease
                inclination = 2.1;
            }

            // The width slope is floored at 2.1 and then doubled, so the exponential decay always
            // uses a slope of at least 4.2.
            inclination = 2 * inclination;

            var minusHHFrac = (slotLevel - _orilevels[slotStartIndex - 1]) / (_orilevels[slotStartIndex] - _orilevels[slotStartIndex - 1]);
            var slopeStartWidth = minusHHFrac * _oriwidths[slotStartIndex] + (1.0 - minusHHFrac) * _oriwidths[slotStartIndex - 1];
            // The interpolated width is overwritten, so the decay always starts from the width at
            // the level below the slot.
            slopeStartWidth = _oriwidths[slotStartIndex - 1];

            var totLevels = originalLevelCount + NumberOfSlotLevels;
            // This replaces the section's arrays with longer ones. The originals were saved above,
            // which is what lets Revert restore them.
            xs.CreateAllProcessedArrays(totLevels);
            var levels = xs.ProcessedLevels;
            var widths = xs.ProcessedStorageWidths;
            var areas = xs.ProcessedAreas;
            var flowareas = xs.ProcessedFlowAreas;
            var radii = xs.ProcessedRadii;
            var addareas = xs.ProcessedAdditionalSurfaceAreas;
            var resist = xs.ProcessedResistanceFactors;
            var tabulatedResist = xs.FlowResistance.IsTabulated();

            // Copy the current processed arrays
            Array.Copy(_orilevels, levels, originalLevelCount);
            Array.Copy(_oriwidths, widths, originalLevelCount);
            Array.Copy(_oriareas, areas, originalLevelCount);
            Array.Copy(_oriflowareas, flowareas, originalLevelCount);
            Array.Copy(_oriradii, radii, originalLevelCount);
            _oriradii = radiiBeforeReshape;
            Array.Copy(_oriaddareas, addareas, originalLevelCount);
            if (tabulatedResist)
            {
                Array.Copy(_oriresist, resist, originalLevelCount);
            }

            // Calculate and modify the values that needs to be modified
            for (int i = slotStartIndex; i < originalLevelCount; i++)
            {
                // Each level keeps its original conveyance. Areas are rebuilt by trapezoid
                // integration of the narrowed widths, and the radii are then recomputed to match
                // that conveyance.
                var r23 = flowareas[i] * Math.Pow(radii[i], 2d / 3d);
                widths[i] = CalculateExpDecreasingWidth(inclination, lastTopStorageWidth, slopeStartWidth, slotLevel, levels[i]);

                var thisH = levels[i] - levels[i - 1];
                var storDiff = thisH * 0.5 * (widths[i] + widths[i - 1]);
                areas[i] = areas[i - 1] + storDiff;
                flowareas[i] = flowareas[i - 1] + storDiff;
                radii[i] = Math.Pow(r23 / flowareas[i], 1.5);
            }

            int startCalcI = originalLevelCount - 1;
            // The slot levels are evenly spaced and together span HeightFraction times the
            // original height above the old top.
            var dz = HeightFraction * currHeight / (NumberOfSlotLevels);

            var startR = radii[startCalcI];
            var startflow = flowareas[startCalcI];
            var startAddAreas = addareas[startCalcI];
            var startResist = tabulatedResist ? resist[startCalcI] : 0.0;

            var startR23 = startflow * Math.Pow(startR, 2d / 3d);

            // Make sure that slope does not go too deep, however usually it doesn't
            if (slopeStartWidth > 0.5 * maxWidth)
            {
                slopeStartWidth = 0.5 * maxWidth;
            }

            // Calculate remaining level parts
            int count = 0;
            for (int i = originalLevelCount; i < totLevels; i++)
            {
                count++;
                levels[i] = levels[i - 1] + dz;
                widths[i] = CalculateExpDecreasingWidth(inclination, lastTopStorageWidth, slopeStartWidth, slotLevel, levels[i]);
                var thisH = levels[i] - levels[i - 1];
                var storDiff = thisH * 0.5 * (widths[i] + widths[i - 1]);
                areas[i] = areas[i - 1] + storDiff;
                flowareas[i] = flowareas[i - 1] + storDiff;

                // Conveyance grows linearly with the slot level up to 1 + SlotConveyanceFactor
                // times the top value, so it keeps increasing with depth.
                radii[i] = Math.Pow(startR23 * (1.0 + SlotConveyanceFactor * (double)count / NumberOfSlotLevels) / flowareas[i], 1.5);

                addareas[i] = startAddAreas;
                if (tabulatedResist)
                    resist[i] = startResist;
            }

            // Radii are floored at 0.001 from index 1 upward, so small or zero values above the
            // bottom stay positive.
            for (int i = 1; i < radii.Length; i++)
            {
                if (radii[i] < 0.001)
                    radii[i] = 0.001;
            }
        }

        /// <summary>
        /// Calculates the exponential decreasing width.
        /// </summary>
        /// <param name="slope">The slope.</param>
        /// <param name="topWidth">Width of the top.</param>
        /// <param name="startWidth">Width of the start.</param>
        /// <param name="slotStartLevel">Start of the slope level.</param>
        /// <param name="level">The level.</param>
        /// <returns>The calculated storage width.</returns>
        private double CalculateExpDecreasingWidth(double slope, double topWidth, double startWidth, double slotStartLevel, double level)
        {
            // The width decays exponentially from startWidth toward topWidth above the slot level,
            // with an initial rate of -slope. At the slot level itself, the width equals
            // startWidth.
            double width = startWidth - (startWidth - topWidth)
                                      * (1.0 - Math.Exp((-slope * (level - slotStartLevel)) / (startWidth - topWidth)));
            // Below the slot level the exponent turns positive and the width can drop below
            // topWidth, so the width is clamped to topWidth.
            return width < topWidth ? topWidth : width;
        }

        /// <summary>
        /// Number of levels in the slot processed arrays
        /// </summary>
        public int NumberOfSlotLevels = 50;
        /// <summary>
        /// The height fraction 1.0 means that the height of the slot is equal to the normal height from the processing + extended height if there is any
        /// </summary>
        public double HeightFraction = 1.0;
        /// <summary>
        /// The storage width fraction in the end of the slot, the normal case is 0.01 - so that the slot is practically completly vertical.
        /// </summary>
        public double TopWidthFraction = 0.01;
        /// <summary>
        /// The interface height fraction it has been tripled, so that it interfaces inside a larger slope.
        /// </summary>
        public double InterfaceHeightFraction = 0.05;
        /// <summary>
        /// The slot conveyance factor, which gives the top a "bit" of extra conveyance
        /// </summary>
        public double SlotConveyanceFactor = 0.01;
    }
}
