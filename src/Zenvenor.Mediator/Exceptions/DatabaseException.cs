using System;

namespace Zenvenor.Mediator.Exceptions
{
    /// <summary>
    /// Erreur d'accès à la base
    /// </summary>
    public class DatabaseException : Exception
    {
        public DatabaseException(string message) : base(message) { }
    }

    /// <summary>
    /// Fonction appelée hors de son usage
    /// </summary>
    public class BadFunctionUseException : Exception
    {
        /// <summary>
        /// The parameterless form keeps the default message; engines throw it from operations their
        /// kind of connection does not offer.
        /// </summary>
        public BadFunctionUseException() { }

        public BadFunctionUseException(string message) : base(message) { }
    }
}
