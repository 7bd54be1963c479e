using System;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.Mediator;

namespace Zenvenor.BaseEngine.Interfaces
{
    /// <summary>
    /// Structure de résultat
    /// </summary>
    public abstract class IBaseResultSet
    {
        #region METHODS

        /// <summary>
        /// Reads a column through the typed getter chosen by the type string's position in
        /// TypeDatabase.AllBaseTypeStrings. DateTime cannot be reached through this method.
        /// </summary>
        public object GetObject(int index, string type)
        {
            // A NULL column returns null before the type is checked, so an unknown type on a NULL
            // column does not throw.
            object obj = null;

            // Une colonne NULL revient "non renseignée" dans le packet
            if (IsNull(index))
                return null;

            // Position is the mapping: 0 is bool, 1 byte, 2 short, 3 int, 4 long, 5 float, 6
            // decimal, 7 double, 8 string. Reordering the array changes what is read.
            if (type == TypeDatabase.AllBaseTypeStrings[0])
                obj = GetBool(index);
            else if (type == TypeDatabase.AllBaseTypeStrings[1])
                obj = GetByte(index);
            else if (type == TypeDatabase.AllBaseTypeStrings[2])
                obj = GetInt16(index);
            else if (type == TypeDatabase.AllBaseTypeStrings[3])
                obj = GetInt32(index);
            else if (type == TypeDatabase.AllBaseTypeStrings[4])
                obj = GetInt64(index);
            else if (type == TypeDatabase.AllBaseTypeStrings[5])
                obj = GetSingle(index);
            else if (type == TypeDatabase.AllBaseTypeStrings[6])
                obj = GetDecimal(index);
            else if (type == TypeDatabase.AllBaseTypeStrings[7])
                obj = GetDouble(index);
            else if (type == TypeDatabase.AllBaseTypeStrings[8])
                obj = GetString(index);
            else throw new DatabaseException("Type non reconnu dans de le resultSet");

            // Value types are returned boxed.
            return obj;
        }

        /// <summary>
        /// Retourne si le champ d'index donné est NULL
        /// </summary>
        public abstract bool IsNull(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que booléen
        /// </summary>
        public abstract bool GetBool(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que byte
        /// </summary>
        public abstract byte GetByte(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que short
        /// </summary>
        public abstract short GetInt16(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que int
        /// </summary>
        public abstract int GetInt32(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que long
        /// </summary>
        public abstract long GetInt64(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que float
        /// </summary>
        public abstract float GetSingle(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que decimal
        /// </summary>
        public abstract decimal GetDecimal(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que double
        /// </summary>
        public abstract double GetDouble(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que string
        /// </summary>
        public abstract string GetString(int index);

        /// <summary>
        /// Retourne le champ d'index donné en tant que datetime
        /// </summary>
        public abstract DateTime GetDateTime(int index);

        /// <summary>
        /// Passe au résultat suivant du resultset
        /// </summary>
        public abstract bool NextResult();

        /// <summary>
        /// Ferme le resultSet
        /// </summary>
        public abstract void Close();

        #endregion
    }
}
