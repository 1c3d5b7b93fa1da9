/*
 * Collects values of several consecutive time steps in a two-dimensional array, with one column
 * per step and one row per element. Index holds the result step of each column. For each step,
 * call PrepareTimeStep, then AddData or AddElmt for the elements in order, then FinishTimeStep;
 * IsFull tells when all BufferSize columns are used.
 */
using System;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class TimeDataBuffer
    {
        public int BufferSize;
        public int BufferUse;
        public int[] Index;
        public float[,] Buffer;

        private int _elmtCount;

        public void SetupBuffer(int numElmts, int bufferSize)
        {
            BufferSize = bufferSize;
            BufferUse = 0;
            // Keeps the existing arrays when their shape already matches, avoiding reallocation;
            // BufferUse is reset either way.
            if (Buffer != null &&
                Buffer.GetLength(0) == numElmts &&
                Buffer.GetLength(1) == bufferSize)
            {
                return;
            }

            Buffer = new float[numElmts, BufferSize];
            Index = new int[BufferSize];
        }

        public void ResetBuffer(bool deleteBuffer)
        {
            BufferUse = 0;

            if (deleteBuffer)
            {
                BufferSize = 0;
                Buffer = null;
                Index = null;
            }

        }

        public void PrepareTimeStep(int index)
        {
            Index[BufferUse] = index;
            _elmtCount = 0;
        }

        public void FinishTimeStep()
        {
            BufferUse++;
        }

        /// <summary>
        /// With BufferSize 0 this is true straight after setup.
        /// </summary>
        public bool IsFull => BufferUse == BufferSize;

        public void AddElmt(float value)
        {
            // _elmtCount is the row cursor for the current step, reset to 0 by PrepareTimeStep.
            Buffer[_elmtCount++, BufferUse] = value;
        }

        public void AddData(float[] data)
        {
            for (var i = 0; i < data.Length; i++)
            {
                Buffer[_elmtCount++, BufferUse] = data[i];
            }
        }
    }
}
