using System;
using System.Runtime.Serialization;

namespace MelleRel.Common
{
    /// <summary>
    /// Base of the Legend Manager's own exceptions: an error code, whose message the strings resource holds under
    /// the code, and the parameters that fill that message.
    /// </summary>
    [Serializable]
    public class Exception : System.Exception
    {
        public Exception(int errorCode, params string[] parameters)
            : base($"Error {errorCode}: {string.Join(", ", parameters ?? Array.Empty<string>())}")
        {
            ErrorCode = errorCode;
            Parameters = parameters ?? Array.Empty<string>();
        }

        protected Exception(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public int ErrorCode { get; }

        public string[] Parameters { get; }
    }
}
