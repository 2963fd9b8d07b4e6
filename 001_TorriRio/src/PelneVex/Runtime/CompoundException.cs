/*
 * Defines an exception that holds a second, nested exception next to its inner one. ToString
 * renders both, and the serialization constructor and GetObjectData carry the nested one across
 * serialization under a shared key.
 */
namespace PelneVex.Runtime
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;
    using System.Security;

    #endregion

    /// <summary>
    /// Exception that carries a nested exception besides its inner exception.
    /// </summary>
    [Serializable]
    internal class CompoundException : ModuleLoadException
    {
        #region Private Fields

        /// <summary>
        /// Placeholders: {0} is the runtime type, {1} the message, {2} the inner exception's text
        /// and {3} the nested exception's text.
        /// </summary>
        private const string ToStringFormat = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        private Exception nestedException;

        #endregion

        #region Constructors

        protected CompoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one GetObjectData writes; a missing entry makes GetValue
            // throw.
            NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
        }

        public CompoundException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        #endregion

        #region Public Properties

        public Exception NestedException
        {
            get { return nestedException; }
            set { nestedException = value; }
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            // A missing inner or nested exception leaves its section empty rather than failing,
            // and a null message becomes an empty string.
            string primary = InnerException != null ? InnerException.ToString() : string.Empty;
            string nested = NestedException != null ? NestedException.ToString() : string.Empty;

            return string.Format(ToStringFormat, GetType(), Message ?? string.Empty, primary, nested);
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NestedException", NestedException, typeof(Exception));
        }

        #endregion
    }
}
