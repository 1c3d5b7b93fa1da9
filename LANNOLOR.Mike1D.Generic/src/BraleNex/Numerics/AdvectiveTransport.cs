/*
 * Computes upwind-biased, optionally limited values at the faces between cells of a row of values.
 * The array and delegate overloads pick four cells around a face according to the sign of c, use
 * boundary values for cells beyond either end, and pass them to the seven-argument overload. That
 * overload forms a third-order estimate from the first and second differences and, when UseLimiter
 * is set, clips it against overshoots. The boundary properties are read on every call, and a
 * static method extrapolates a face value at a boundary.
 */
using System;

namespace BraleNex.Numerics
{
    /// <summary>
    /// Advective transport class.
    /// </summary>
    public class AdvectiveTransport
    {
        /// <summary>
        /// Boundary value option enumeration
        /// </summary>
        public enum BoundaryValueType
        {
            UserSpecified = 0,
            /// <summary>
            /// With this option the left side uses values[0] and the right side uses the last
            /// element.
            /// </summary>
            FirstValue
        }

        public BoundaryValueType LeftBoundaryType { get; set; }
        public BoundaryValueType RightBoundaryType { get; set; }
        public double LeftBoundaryValue { get; set; }
        public double RightBoundaryValue { get; set; }

        /// <summary>
        /// Defaults to true, so clipping is on unless a caller turns it off.
        /// </summary>
        private bool _useLimiter = true;

        public AdvectiveTransport()
        {
            // Both sides start on FirstValue, so LeftBoundaryValue and RightBoundaryValue are
            // ignored until a side is switched to UserSpecified.
            this.LeftBoundaryType = BoundaryValueType.FirstValue;
            this.RightBoundaryType =BoundaryValueType.FirstValue;
        }

        public bool UseLimiter
        {
            get => _useLimiter;
            set => _useLimiter = value;
        }

        /// <summary>
        /// faceIndex names the face between cells faceIndex and faceIndex + 1, so faceIndex + 1
        /// must be a valid index; only the outer neighbours fall back to boundary values.
        /// </summary>
        public double CalculateFaceValue(double[] values, int faceIndex, double c)
        {
            double vu, vc, vd, vdd;
            if (c >= 0)
            {
                vu = (faceIndex - 1) >= 0 ? values[faceIndex - 1] : GetLeftBoundaryValue(values);
                vc = values[faceIndex];
                vd = values[faceIndex + 1];
                vdd = (faceIndex + 2) <= values.Length - 1 ? values[faceIndex + 2] : GetRightBoundaryValue(values);
            }
            else
            {
                // For negative c the stencil is mirrored and the Courant number made positive, so
                // the core routine always sees flow from vu towards vdd.
                c = -c;
                vdd = (faceIndex - 1) >= 0 ? values[faceIndex - 1] : GetLeftBoundaryValue(values);
                vd = values[faceIndex];
                vc = values[faceIndex + 1];
                vu = (faceIndex + 2) <= values.Length - 1 ? values[faceIndex + 2] : GetRightBoundaryValue(values);
            }

            // All three Courant arguments get the same value, so the limit terms reduce to vu +
            // (vc - vu)/c.
            return CalculateFaceValue(c, c, c, vu, vc, vd, vdd);
        }

        /// <summary>
        /// Same selection as the array overload, reading values through the delegate; valuesLength
        /// replaces values.Length.
        /// </summary>
        public double CalculateFaceValue(Func<int, double> values, int valuesLength, int faceIndex, double c)
        {
            double vu, vc, vd, vdd;
            if (c >= 0)
            {
                vu = faceIndex - 1 >= 0 ? values(faceIndex - 1) : GetLeftBoundaryValue(values);
                vc = values(faceIndex);
                vd = values(faceIndex + 1);
                vdd = faceIndex + 2 <= valuesLength - 1 ? values(faceIndex + 2) : GetRightBoundaryValue(values, valuesLength);
            }
            else
            {
                c = -c;
                vdd = faceIndex - 1 >= 0 ? values(faceIndex - 1) : GetLeftBoundaryValue(values);
                vd = values(faceIndex);
                vc = values(faceIndex + 1);
                vu = faceIndex + 2 <= valuesLength - 1 ? values(faceIndex + 2) : GetRightBoundaryValue(values, valuesLength);
            }

            return CalculateFaceValue(c, c, c, vu, vc, vd, vdd);
        }

        public double CalculateFaceValue(double cl, double cr, double crr,
            double vu, double vc, double vd, double vdd)
        {
            // calc mirrored idffs
            var idff = vd - vu;
            var idffabs = Math.Abs(idff);
            // The second difference measures curvature; for vu=0, vc=0, vd=1 it is 1, not below
            // 0.99 times |vd - vu|, so with the limiter on vc is returned unchanged.
            var idffmirr = vd - (2.0 * vc) + vu;
            // With vu=0, vc=1, vd=2 and c=0.5 this is 0, the third-order formula gives 1.25, and
            // that is returned at once because 0 is within 0.6 times 2.
            var idffmirrabs = Math.Abs(idffmirr);

            // stop against overshoots
            if (_useLimiter && idffmirrabs >= 0.99 * idffabs) return vc;

            //calc face value
            var rslt = 0.5 * (vd + vc) - 0.5 * cr * (vd - vc) - (1.0 / 6.0) * (1.0 - cr * cr) * idffmirr;

            // stop work if limiter or not eneded
            if (!_useLimiter || idffmirrabs <= 0.6 * idffabs) return rslt;

            // do more sophiscated overshoot stopping
            if (idff > 0)
            {
                // Rising profile: the result must not fall below vc.
                if (rslt < vc)
                {
                    rslt = vc;
                }
                else
                {
                    if (vu <= vc)
                    {
                        // Bound built from the upstream pair; the result is capped at it only when
                        // vu does not exceed vc.
                        var tmp = (cl * vu + (vc - vu)) / cr;
                        if (rslt > tmp) rslt = tmp;
                    }

                    // Second bound built from the downstream pair, with crr in place of cl.
                    if (vd <= vdd)
                    {
                        var tmp = (crr * vd + (vdd - vd)) / cr;
                        if (rslt > tmp) rslt = tmp;
                    }
                    // After the caps the result is kept within [vc, vd].
                    if (rslt < vc) rslt = vc;
                    if (rslt > vd) rslt = vd;
                }
            }
            else // idff <= 0.0
            {
                // Falling profile: same steps with every inequality reversed.
                if (rslt > vc)
                {
                    rslt = vc;
                }
                else
                {
                    if (vu >= vc)
                    {
                        var tmp = (cl * vu + (vc - vu)) / cr;
                        if (rslt < tmp) rslt = tmp;
                    }

                    if (vd >= vdd)
                    {
                        var tmp = (crr * vd + (vdd - vd)) / cr;
                        if (rslt < tmp) rslt = tmp;
                    }
                    // After the caps the result is kept within [vd, vc].
                    if (rslt > vc) rslt = vc;
                    if (rslt < vd) rslt = vd;
                }
            }

            return rslt;
        }

        public static double CalculateBoundaryFaceValue(double cl, double cr, double vu, double vc)
        {
            // Linear extrapolation; for vu=1, vc=2 it gives 2.5.
            var boundaryValue = 1.5 * vc - 0.5 * vu;

            // Extrapolated values of zero or below are returned as exactly zero.
            if (boundaryValue <= 0) return 0;

            // For vu=1, vc=2 and cl=cr=0.5 the limit is 3, so 2.5 is returned unchanged.
            var limit = (cl * vu + (vc - vu)) / cr;

            // A rising pair caps the value from above; otherwise the limit acts as a floor.
            if (vu < vc)
            {
                if (boundaryValue > limit) boundaryValue = limit;
            }
            else
            {
                if (boundaryValue < limit) boundaryValue = limit;
            }

            return boundaryValue;
        }

        private double GetLeftBoundaryValue(double[] values)
        {
            switch (LeftBoundaryType)
            {
                case BoundaryValueType.UserSpecified:
                    return LeftBoundaryValue;
                case BoundaryValueType.FirstValue:
                    return values[0];
                default:
                    // Reached only for a value outside the two enumeration members.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private double GetLeftBoundaryValue(Func<int, double> values)
        {
            switch (LeftBoundaryType)
            {
                case BoundaryValueType.UserSpecified:
                    return LeftBoundaryValue;
                case BoundaryValueType.FirstValue:
                    return values(0);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private double GetRightBoundaryValue(double[] values)
        {
            switch (RightBoundaryType)
            {
                case BoundaryValueType.UserSpecified:
                    return RightBoundaryValue;
                case BoundaryValueType.FirstValue:
                    // FirstValue on the right side returns the last element, not values[0].
                    return values[values.Length - 1];
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private double GetRightBoundaryValue(Func<int, double> values, int valuesLength)
        {
            switch (RightBoundaryType)
            {
                case BoundaryValueType.UserSpecified:
                    return RightBoundaryValue;
                case BoundaryValueType.FirstValue:
                    return values(valuesLength - 1);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
