#region Namespace Import
using System;
#endregion

namespace meldalor.privavan.Barcode.Exceptions
{
    /// <summary>
    /// Exception that will be thrown if number is not OK
    /// </summary>
    class InvalidNumberException : Exception
    {
        #region Constructors
        /// <summary>
        /// Basic constructor
        /// </summary>
        public InvalidNumberException()
            : base()
        {
        }

        /// <summary>
        /// Constructor with message
        /// </summary>
        /// <param name="message">Exception message</param>
        public InvalidNumberException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with message and inner exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public InvalidNumberException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion
    }
}
