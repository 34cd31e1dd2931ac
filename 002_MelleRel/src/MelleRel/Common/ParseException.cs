/*
 * Defines a serializable parse error that passes its error code and message parameters unchanged
 * to the project's base exception.
 */
using System;
using System.Runtime.Serialization;

namespace MelleRel.Common
{
    [Serializable]
    public class ParseException : MelleRel.Common.Exception
    {
        public ParseException(int errorCode, params string[] parameters)
            : base(errorCode, parameters)
        {
        }

        /// <summary>
        /// This serialization constructor lets the exception be rebuilt after it is serialized.
        /// </summary>
        protected ParseException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
