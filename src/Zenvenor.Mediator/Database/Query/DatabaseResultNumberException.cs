using Zenvenor.Mediator.Exceptions;

namespace Zenvenor.Mediator.Database.Query
{
    /// <summary>
    /// Nombre de résultats inattendu
    /// </summary>
    public class DatabaseResultNumberException : DatabaseException
    {
        /// <summary>
        /// Only a message is carried, with no inner exception, so the cause must be written into
        /// the text.
        /// </summary>
        public DatabaseResultNumberException(string message) : base(message) { }
    }

    /// <summary>
    /// Requête impossible à construire
    /// </summary>
    public class InvalidDatabaseEngineUtilisationException : DatabaseException
    {
        public InvalidDatabaseEngineUtilisationException(string message) : base(message) { }
    }
}
