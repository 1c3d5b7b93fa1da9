using System;
using System.Runtime.ConstrainedExecution;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    public abstract class DfsAbstractFile
    {
        /// <summary>
        /// For unit testing. How many files are open at the moment?
        /// <remarks>
        /// Only for unit testing.
        /// </remarks>
        /// </summary>
        public static int FileOpenCreateCount = 0;

        /// <summary>
        /// For unit testing. How many files are closed at the moment?
        /// <remarks>
        /// Only for unit testing.
        /// </remarks>
        /// </summary>
        public static int FileCloseCount = 0;

        /// <summary>
        /// For unit testing. How many headers are created at the moment?
        /// <remarks>
        /// Only for unit testing.
        /// </remarks>
        /// </summary>
        public static int HeaderConstructorCount = 0;

        /// <summary>
        /// For unit testing. How many headers are deleted at the moment?
        /// <remarks>
        /// Only for unit testing.
        /// </remarks>
        /// </summary>
        public static int HeaderDestructorCount = 0;

        protected string _fileName;
        protected DfsFileMode _fileMode;
        protected IntPtr _filePointer;
        internal readonly DfsFileInfoWrapper _fileInfo;
        protected IDfsParameters _parameters;



        /// <summary>
        /// Called when the file object needs to be closed
        /// </summary>
        public abstract void Close();

        internal IDfsParameters Parameters
        {
            get { return _parameters; }
        }

        protected DfsAbstractFile(IntPtr headerPointer, IntPtr filePointer, DfsFileMode mode, IDfsParameters parameters)
        {
            _fileMode = mode;
            _filePointer = filePointer;
            _parameters = parameters;
            // The header wrapper receives this file object, so the field is set from the
            // constructor and never replaced.
            _fileInfo = new DfsFileInfoWrapper(this, headerPointer, parameters);
        }

        /// <summary>
        /// Gets the name of the file without any path
        /// </summary>
        /// <value>
        /// The name of the file without any path.
        /// </value>
        public string FileName
        {
            get
            {
                return _fileName;
            }
        }

        internal IntPtr HeaderPointer
        {
            get
            {
                return _fileInfo.HeaderPointer;
            }
        }

        internal IntPtr FilePointer
        {
            get
            {
                return _filePointer;
            }
        }

        public DfsFileMode FileMode
        {
            get { return _fileMode; }
        }



    }
}
