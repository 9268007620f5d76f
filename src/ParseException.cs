using System;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Thrown for any value of a message that fails its check.
    /// </summary>
    public class ParseException : Exception
    {
        public ParseException(string message) : base(message) { }

        public ParseException(string message, Exception innerException) : base(message, innerException) { }
    }
}
