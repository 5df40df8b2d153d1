/*
 * Holds a square grid of double weights with Factor and Offset values. The constructor sizes the
 * grid, and SetAll fills every cell before callers overwrite single cells.
 */
namespace IPFaceNEdgeDetn
{
    public class ConvolutionMatrix
    {
        #region Matrix declararion
        public double[,] Matrix;
        public int MatrixSize = 3;
        public double Factor = 1;
        public double Offset = 1;
        #endregion

        #region Function to set matrix size
        public ConvolutionMatrix(int size)
        {
            MatrixSize = size;
            // SetAll loops up to MatrixSize rather than the array bounds, so MatrixSize must keep
            // matching the array created here.
            Matrix = new double[size, size];
        }
        #endregion

        #region Function to set all values of the matrix
        public void SetAll(double value)
        {
            //initialize matrix with elements of the same value
            for (int i = 0; i < MatrixSize; ++i)
            {
                for (int j = 0; j < MatrixSize; ++j)
                {
                    Matrix[i, j] = value;
                }
            }
        }
        #endregion
    }
}
