// Stand-in for the native BLAS/LAPACK library "MathNet.Numerics.MKL" that the numerics code
// (BraleNex.Numerics.BLASDllAccess) binds to. Each entry point takes the arguments exactly as
// the DllImports marshal them (column-major arrays, option letters as bytes) and hands on to
// the system OpenBLAS (CBLAS) and LAPACKE.
#include <cblas.h>
#include <lapacke.h>

static CBLAS_TRANSPOSE ToTranspose(unsigned char t)
{
    switch (t)
    {
    case 'T': case 't': return CblasTrans;
    case 'C': case 'c': return CblasConjTrans;
    default: return CblasNoTrans;
    }
}

extern "C" {

void d_gemv(unsigned char transA, int m, int n, double alpha, const double* a, int lda,
            const double* x, int incX, double beta, double* y, int incY)
{
    cblas_dgemv(CblasColMajor, ToTranspose(transA), m, n, alpha, a, lda, x, incX, beta, y, incY);
}

void d_gemm(unsigned char transA, unsigned char transB, int m, int n, int k, double alpha,
            const double* a, int lda, const double* b, int ldb, double beta, double* c, int ldc)
{
    cblas_dgemm(CblasColMajor, ToTranspose(transA), ToTranspose(transB), m, n, k, alpha, a, lda, b, ldb, beta, c, ldc);
}

int d_gesv(int n, int nrhs, double* a, int lda, int* ipiv, double* b, int ldb)
{
    return LAPACKE_dgesv(LAPACK_COL_MAJOR, n, nrhs, a, lda, ipiv, b, ldb);
}

int d_potrf(unsigned char uplo, int n, double* a, int lda)
{
    return LAPACKE_dpotrf(LAPACK_COL_MAJOR, (char)uplo, n, a, lda);
}

int d_potrs(unsigned char uplo, int n, int nrhs, const double* a, int lda, double* b, int ldb)
{
    return LAPACKE_dpotrs(LAPACK_COL_MAJOR, (char)uplo, n, nrhs, a, lda, b, ldb);
}

int d_potri(unsigned char uplo, int n, double* a, int lda)
{
    return LAPACKE_dpotri(LAPACK_COL_MAJOR, (char)uplo, n, a, lda);
}

}
