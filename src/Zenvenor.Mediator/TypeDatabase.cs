using System;
using Zenvenor.Mediator.Exceptions;

namespace Zenvenor.Mediator
{
    /// <summary>
    /// Types des champs et leurs types en base
    /// </summary>
    public static class TypeDatabase
    {
        /// <summary>
        /// Types .NET gérés, dans l'ordre lu par IBaseResultSet.GetObject
        /// </summary>
        public static readonly string[] AllBaseTypeStrings =
        {
            "System.Boolean", "System.Byte", "System.Int16", "System.Int32", "System.Int64",
            "System.Single", "System.Decimal", "System.Double", "System.String"
        };

        /// <summary>
        /// Types de colonne ; ProcessEngine écrit un booléen tel que ToString() le donne ('True' / 'False')
        /// </summary>
        private static readonly string[] allSqlTypes =
        {
            "ENUM('False','True')", "TINYINT UNSIGNED", "SMALLINT", "INT", "BIGINT",
            "FLOAT", "DECIMAL(18,4)", "DOUBLE", "VARCHAR(255)"
        };

        /// <summary>
        /// Type de colonne MariaDB pour un type .NET
        /// </summary>
        public static string GetSqlType(string systemType)
        {
            // AllBaseTypeStrings and allSqlTypes are parallel, so both must be edited together.
            // Example: "System.Int16" is at index 2 and gives "SMALLINT". Only full .NET names
            // match; "int" throws.
            int index = Array.IndexOf(AllBaseTypeStrings, systemType);
            if (index < 0)
                throw new DatabaseException("Type non reconnu : " + systemType);

            return allSqlTypes[index];
        }
    }
}
