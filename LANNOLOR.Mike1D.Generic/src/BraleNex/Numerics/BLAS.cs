namespace BraleNex.Numerics
{
    /// <summary>
    /// Level 3 Blas static class that handles Matrix-matrix operations.
    /// </summary>
    public static class BLAS
    {
        /// <summary>
        /// Convert from enumeration to byte
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static byte ToByte(this BlasTranspose t)
        {
            // The native routines take the single-character option codes used by the Fortran
            // interface.
            switch (t)
            {
                case BlasTranspose.Normal: return (byte)'N';
                case BlasTranspose.Transpose: return (byte)'T';
                case BlasTranspose.ConjugateTranspose: return (byte)'C';
                default: throw new System.ArgumentOutOfRangeException("t");
            }
        }

        /// <summary>
        /// Convert from enumeration to byte
        /// </summary>
        /// <param name="uplo"></param>
        /// <returns></returns>
        private static byte ToByte(this BlasUplo uplo)
        {
            // Any value other than Upper maps to 'L'.
            return (uplo == BlasUplo.Upper) ? (byte)'U' : (byte)'L';
        }

        /// <summary>
        /// Double-precision General matrix-vector multiplication
        /// </summary>
        /// <param name="trans">Transpose or not: trans = 'N' or 'n',  y := alpha*A*x + beta*y,
        /// trans = 'T' or 't',   y := alpha*A'*x + beta*y,
        /// trans = 'C' or 'c',   y := alpha*A'*x + beta*y.
        /// </param>
        /// <param name="m">Number of rows M specifies the number of rows of the matrix A.</param>
        /// <param name="n">Number of columns N~specifies the number of columns of the matrix A.</param>
        /// <param name="alpha">Scalars, real valued.</param>
        /// <param name="a">Double precision array (lda by n)
        /// Before entry, the leading m by n part of the array A must contain the matrix of coefficients.</param>
        /// <param name="lda">adds the start/end in the first dimension of the array a given the upper left corner specification.</param>
        /// <param name="x">If trans = 'N' or 'n' then x is type vector of dimension at least (1+(n-1)*abs(incx)),
        /// If trans = 'T' or 'C' then x is type vector of dimension at least (1+(m-1)*abs(incx)),</param>
        /// <param name="incx">incx:increments to be used...1 for adjacent elements, 2 for every second element.
        /// On entry, incx specifies the increment for the elements of X.</param>
        /// <param name="beta">Scalars, real valued.</param>
        /// <param name="y">If trans = 'N' or 'n' then y is of type vector of dimension (1+(m-1)*abs(incy))
        /// If trans = 'T' or 'C' then y is of type vector of dimension (1+(n-1)*abs(incy)).</param>
        /// <param name="incy">Increment to be used in vector y.</param>
        /// <remarks>
        /// Note that if beta = zero then y need not be set on input.
        /// </remarks>
        public static void dgemv(BlasTranspose trans, int m, int n, double alpha, double[] a, int lda, double[] x, int incx, double beta, double[] y, int incy)
        {
            // Here the enum is cast straight to a byte; each BlasTranspose member holds the ASCII
            // code of its letter, so this gives 'N', 'T' or 'C' as ToByte does.
            BLASDllAccess.dgemv((byte)trans, m, n, alpha, a, lda, x, incx, beta, y, incy);
        }

        /// <summary>
        /// Double-precision Matrix-matrix multiplication C = alpha*op(A)*op(B) + beta*C,
        /// where alpha and beta are scalars, and A, B and C are matrices, with op(A) an m by k matrix, op(B) a k by n matrix and C an m by n matrix.
        /// </summary>
        /// <param name="transa">transa specifies the forms of op(A) to be used in the matrix multiplication as follows:
        /// transa = 'N' or 'n', op(A) = A.
        /// transa = 'T' or 't', op(A) = A'.
        /// transa = 'C' or 'c', op(A) =  A' (as transpose and conj() are same for reals).</param>
        /// <param name="transb">transb specifies the forms of op(B) to be used in the matrix multiplication as follows:
        /// transb = 'N' or 'n', op(B) = B.
        /// transb = 'T' or 't', op(B) = B'.
        /// transb = 'C' or 'c', op(B) =  B' (as transpose and conj() are same for reals).</param>
        /// <param name="m">Specifies the number of rows of the matrix op(A)  and of the matrix C.  M  must be at least zero.</param>
        /// <param name="n">Specifies the number of columns of the matrix op(B) and of the matrix C.</param>
        /// <param name="k">Specifies the number of columns of the matrix op(A) and the number of rows of the matrix op(B).</param>
        /// <param name="alpha">Specifies, the scalar alpha, real valued.</param>
        /// <param name="a">Double precision array of (left-upper corner specification).
        /// Before entry, the leading m by k part of the array A must contain the matrix A
        /// and the matrix A is of dimension (lda, ka) where ka is k when transa = 'N' or 'n',
        /// and is m otherwise.</param>
        /// <param name="lda">On entry, lda specifies the first dimension of A as specified by transa.</param>
        /// <param name="b">Double precision array of (left-upper corner specification).
        /// Before entry, the leading k by n part of the array B must contain the matrix B
        /// and the matrix B is of dimension (ldb, kb) where kb is n when transa = 'N' or 'n',
        /// and is k otherwise.
        /// Unchanged on exit.</param>
        /// <param name="ldb">On entry, ldb specifies the first dimension of B as specified by transb.</param>
        /// <param name="beta">Specifies the scalar beta, real valued.</param>
        /// <param name="c">Double precision array of (left-upper corner specification).
        /// Before entry, the leading m by n part of the array C must contain the matrix C
        /// and the matrix C is of dimension (ldc, n).</param>
        /// <param name="ldc">On entry, ldc specifies the first dimension of C as declared in the calling function.</param>
        /// <remarks>
        /// Note that if beta = zero then C need not be set on input.
        /// </remarks>
        public static void dgemm(BlasTranspose transa, BlasTranspose transb, int m, int n, int k, double alpha, double[] a, int lda, double[] b, int ldb, double beta, double[] c, int ldc)
        {
            // Arrays are column-major with leading dimensions lda, ldb and ldc, as in Fortran
            // BLAS.
            BLASDllAccess.dgemm((byte)transa, (byte)transb, m, n, k, alpha, a, lda, b, ldb, beta, c, ldc);
        }

        /// <summary>
        /// Solves A*X=B  for X and A general square matrix using LU decomposition and solving L*U*X = B by back substitution.
        /// </summary>
        /// <param name="n">On entry, n specifies the order of the system of equations: must be at least zero.</param>
        /// <param name="nrhs">On entry, nrhs specifies the number of right hand sides: the number of columns of the matrix B: nrhs must be at least zero.</param>
        /// <param name="a">On entry, the n by n matrix A.
        /// On return, the factors L and U from the factorization A = P*L*U; the unit diagonal elements of L are not stored.</param>
        /// <param name="lda">On entry, lda is the first dimension of A as declared in the calling function: lda must be at least max(1,n).</param>
        /// <param name="ipiv">The pivot indices that define the permutation matrix P; row i of the matrix was interchanged with row IPIV(i).
        /// Should be cleared before calling (i.e., set to zero).</param>
        /// <param name="b">On entry, the n by nrhs matrix B.
        /// On exit, if IFAIL = 0, the n by nrhs solution matrix X.</param>
        /// <param name="ldb">On entry, ldb is the first dimension of B as declared in the calling function: ldb must be at least max(1,n).</param>
        /// <returns>Zero on success, otherwise the index of the first column of A that showed a zero pivot, in which case the solution could not be calculated.</returns>
        public static int dgesv(int n, int nrhs, double[] a, int lda, int[] ipiv, double[] b, int ldb)
        {
            // a and b are overwritten in place; copy them first if the originals are still needed.
            return BLASDllAccess.dgesv(n, nrhs, a, lda, ipiv, b, ldb);
        }

        /// <summary>
        /// Performs a Cholestrky decomposition of a positive definite square matrix.
        /// </summary>
        /// <param name="uplo">Upper or lower triagonal portion of the matrix will be used in the calculations.</param>
        /// <param name="n">The number of rows/columns in the matrix.</param>
        /// <param name="a">Upper or Lower portion of the square matrix, depending on parameter uplo.</param>
        /// <param name="lda">The first dimensions of the array a, as declared in the calling function (Can specify the
        /// start of the first dimension)</param>
        /// <returns>
        /// Exit code is 0 if successful, otherwise it's the index of the diagonal element (starting at 1) that was either
        /// 0 or negative, indicating problems.  Bottom line if result is not equal to zero, the matrix is not positive definite.
        /// </returns>
        public static int dpotrf(BlasUplo uplo, int n, double[] a, int lda)
        {
            // Only the triangle named by uplo is read and replaced by the Cholesky factor; the
            // other triangle is left as it was.
            return BLASDllAccess.dpotrf(uplo.ToByte(), n, a, lda);
        }

        /// <summary>
        /// Used after Cholestrky decomposition of a positive definite square matrix.
        /// </summary>
        /// <param name="uplo">Upper or Lower portion of the matrix stored based on parameter.</param>
        /// <param name="n">Denotes the number of rows/columns the matrix</param>
        /// <param name="nrhs">number of columns for the matrix B</param>
        /// <param name="a">Points to the Cholestrky decomp of the matrix.</param>
        /// <param name="lda">The first dimension of A (can specify a left-corner offset as well).</param>
        /// <param name="b">The solution right-hand side B.</param>
        /// <param name="ldb">Becomes the solution matrix X.</param>
        /// <returns>
        /// Zero when successful, otherwise it is the smallest j such that A_ij is zero (starting at 1),
        /// indicating the solution cannot be computed.
        /// </returns>
        public static int dpotrs(BlasUplo uplo, int n, int nrhs, double[] a, int lda, double[] b, int ldb)
        {
            // a must hold the factor from dpotrf with the same uplo; b is overwritten with the
            // solution.
            return BLASDllAccess.dpotrs(uplo.ToByte(), n, nrhs, a, lda, b, ldb);
        }

        /// <summary>
        /// Used after Cholestrky decomposition of a positive definite square matrix. (Computes the inverse of A).
        /// </summary>
        /// <param name="uplo">Upper or lower triangular portion of the matrix, depending on the value of parameter.</param>
        /// <param name="n">Dimensions of the square matrix A.</param>
        /// <param name="a">A points to the Cholestrky decomp of the matrix, and becomes the inverse of A.</param>
        /// <param name="lda">The start of the first dimension of the array A.</param>
        /// <returns>
        /// Zero when successful, otherwise it is the smallest j such that A_ij is zero (starting at 1),
        /// indicating the solution cannot be computed.
        /// </returns>
        public static int dpotri(BlasUplo uplo, int n, double[] a, int lda)
        {
            // a must hold the dpotrf factor; on return only the uplo triangle of the inverse is
            // valid.
            return BLASDllAccess.dpotri(uplo.ToByte(), n, a, lda);
        }
    }
}
