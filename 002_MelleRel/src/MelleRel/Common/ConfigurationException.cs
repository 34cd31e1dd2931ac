/*
 * Defines a serializable configuration error that passes its error code and message parameters
 * unchanged to the project's base exception.
 */
using System;
using System.Runtime.Serialization;

namespace MelleRel.Common
{
    [Serializable]
    public class ConfigurationException : MelleRel.Common.Exception
    {
        public ConfigurationException(int errorCode, params string[] parameters)
            : base(errorCode, parameters)
        {
        }

        /// <summary>
        /// This serialization constructor lets the exception be rebuilt after it is serialized.
        /// </summary>
        protected ConfigurationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
