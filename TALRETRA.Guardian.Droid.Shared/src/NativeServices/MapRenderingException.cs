/*
 * Defines a serializable exception whose constructors each pass their arguments unchanged to the
 * matching System.Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace TALRETRA.Guardian.Droid.Shared.NativeServices
{
    [Serializable]
    class MapRenderingException : Exception
    {
        public MapRenderingException() : base()
        {
        }

        public MapRenderingException(string message) : base(message)
        {
        }

        public MapRenderingException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Runtime serialization calls this when deserializing, so the base class restores message
        /// and inner exception.
        /// </summary>
        protected MapRenderingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
