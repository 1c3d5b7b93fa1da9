using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.Generic.Spatial
{
    /// <summary>
    /// Affine transformation for coordinates.
    /// Coordinate system "a" is transformed into coordinate system "b".
    /// </summary>
    public class AffineTransform
    {
        // Transformation parameters
        public double a11;
        /// <summary>
        /// x' = a11*x + a12*y + a13 and y' = b11*x + b12*y + b13.
        /// </summary>
        public double a12;
        public double a13;        
        public double b11;
        public double b12;
        public double b13;

        public Coordinate Transform(Coordinate coord)
        {
            var xx = this.a11*coord.X + this.a12*coord.Y + this.a13;
            var yy = this.b11*coord.X + this.b12*coord.Y + this.b13;

            // Works on a clone, so the X and Y of the input coordinate are not written.
            var result =(Coordinate) coord.Clone();
            result.X = xx;
            result.Y = yy;
            return result;
        }

        /// <summary>
        /// Find an affine transformation for a transvection with rotation (in xy-plane) that maps the first vector c1-c2
        /// into the second vector d1-d2.
        /// </summary>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static AffineTransform VectorToVectorTransform(Coordinate c1, Coordinate c2, Coordinate d1, Coordinate d2)
        {
            var a = c1.X - c2.X;
            var a1 = d1.X - d2.X;

            var b = c1.Y - c2.Y;
            var b1 = d1.Y - d2.Y;

            //rotation
            var denum = (a*a + b*b);
            // c and s are the dot and cross products of the two vectors. Dividing by the squared
            // length of c1-c2 gives cosine and sine scaled by the length ratio. For c1-c2 = (1,0)
            // and d1-d2 = (0,2) this gives cos 0 and sin 2, a 90 degree turn with scale 2.
            // Coincident c1 and c2 give a zero divisor.
            var c = a*a1 + b*b1;
            var s = a*b1 - b*a1;

            var cosTheta = c/denum;
            var sinTheta = s/denum;

            //translation
            var tx = d1.X - cosTheta*c1.X + sinTheta*c1.Y;
            var ty = d1.Y - sinTheta*c1.X - cosTheta*c1.Y;

            // The translation puts c1 exactly on d1, and the rotation then puts c2 on d2.
            return new AffineTransform
                     {
                         a11 = cosTheta, a12 = -sinTheta, a13 = tx,
                         b11 = sinTheta, b12 = cosTheta, b13 = ty
                     };
        }
    }
}
