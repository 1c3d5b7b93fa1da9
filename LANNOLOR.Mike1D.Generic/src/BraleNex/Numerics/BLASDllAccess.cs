using System.Runtime.InteropServices;
using System.Security;

namespace BraleNex.Numerics
{
    /// <summary>
    /// Specifies how to transpose the matrix.
    /// </summary>
    public enum BlasTranspose
    {
        /// <summary>No transpose operation.</summary>
        Normal = (int)'N',
        /// <summary>Transpose the matrix before the operation.</summary>
        Transpose = (int)'T',
        /// <summary>Conjugate transpose the matrix before the operation.</summary>
        ConjugateTranspose = (int)'C',
    }

    /// <summary>
    /// Specifies whether the matrix is upper (U) or lower (L) triangular.
    /// </summary>
    public enum BlasUplo
    {
        /// <summary>Upper triangle of the matrix.</summary>
        Upper = (int)'U',
        /// <summary>Lower triangle of the matrix.</summary>
        Lower = (int)'L'
    }

    /// <summary>
    /// Specifies whether the triangular matrix has a unit diagonal (U) or not (N).
    /// </summary>
    public enum BlasDiag
    {
        /// <summary>Matrix has a unit diagonal.</summary>
        Unit = (int)'U',
        /// <summary>Matrix does not have a unit diagonal.</summary>
        NonUnit = (int)'N'
    }

    /// <summary>
    /// Whether matrix A is on the left or right of x in the op(A)*x = Abx or x*op(A) = xAb equations.
    /// </summary>
    public enum BlasSide
    {
        /// <summary>Matrix A is on the left.</summary>
        Left = (int)'L',
        /// <summary>Matrix A is on the right.</summary>
        Right = (int)'R'
    }

    /// <summary>
    /// Specifies the memory layout of a matrix.
    /// </summary>
    public enum BlasOrder : int
    {
        /// <summary>
        /// Row Major matrix memory layout.
        /// </summary>
        RowMajor = 101,

        /// <summary>
        /// Column Major matrix memory layout.
        /// </summary>
        ColMajor = 102
    }

    /// <summary>
    /// Lets the runtime skip the per-call stack walk for unmanaged code permission, which would
    /// otherwise cost time on every native call.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class BLASDllAccess
    {
        /// <summary>
        /// Library name without extension, so the runtime resolves the platform-specific native
        /// file at load time.
        /// </summary>
        private const string SparseSolverPath = "MathNet.Numerics.MKL";

        /// <summary>
        /// transA takes a BlasTranspose value cast to byte, which works because each member holds
        /// the ASCII code of its letter. y is marshalled both ways because the routine overwrites
        /// it with alpha*op(A)*x + beta*y.
        /// </summary>
        [DllImport(SparseSolverPath, EntryPoint = "d_gemv")]
        public static extern void dgemv(
            byte transA,
            int m,
            int n,
            double alpha,
            [In]double[] a,
            int lda,
            [In]double[] x,
            int incX,
            double beta,
            [In, Out]double[] y,
            int incY);

        /// <summary>
        /// C is marshalled both ways because it is overwritten with alpha*op(A)*op(B) + beta*C, so
        /// beta 0 ignores its old contents.
        /// </summary>
        [DllImport(SparseSolverPath, EntryPoint = "d_gemm")]
        public static extern void dgemm(
            byte transA,
            byte transB,
            int m,
            int n,
            int k,
            double alpha,
            [In]double[] A,
            int lda,
            [In]double[] B,
            int ldb,
            double beta,
            [In, Out]double[] C,
            int ldc);


        /// <summary>
        /// a is overwritten by its LU factors and b by the solution; ipiv needs at least n entries.
        /// The int returned is the status code, where zero means success.
        /// </summary>
        [DllImport(SparseSolverPath, EntryPoint = "d_gesv")]
        public static extern int dgesv(
            int n,
            int nrhs,
            double[] a,
            int lda,
            int[] ipiv,
            double[] b,
            int ldb);

        /// <summary>
        /// a is overwritten in place by the Cholesky factor, in the triangle chosen by uplo.
        /// </summary>
        [DllImport(SparseSolverPath, EntryPoint = "d_potrf")]
        public static extern int dpotrf(
            byte uplo,
            int n,
            double[] a,
            int lda);

        /// <summary>
        /// a must already hold the factor from dpotrf with the same uplo; b is overwritten by the
        /// solution.
        /// </summary>
        [DllImport(SparseSolverPath, EntryPoint = "d_potrs")]
        public static extern int dpotrs(
          byte uplo,
          int n,
          int nrhs,
          double[] a,
          int lda,
          double[] b,
          int ldb);

        /// <summary>
        /// Expects the dpotrf factor in a and replaces it with the inverse, in that same triangle
        /// only.
        /// </summary>
        [DllImport(SparseSolverPath, EntryPoint = "d_potri")]
        public static extern int dpotri(
            byte uplo,
            int n,
            double[] a,
            int lda);
    }
}
