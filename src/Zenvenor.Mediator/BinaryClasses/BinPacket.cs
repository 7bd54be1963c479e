using System;

namespace Zenvenor.Mediator.BinaryClasses
{
    /// <summary>
    /// Partie d'un packet qui transite sur le réseau : son nom et ses valeurs
    /// </summary>
    [Serializable]
    public class BinPacket
    {
        #region FIELDS

        /// <summary>
        /// Nom du packet
        /// </summary>
        public string name;

        /// <summary>
        /// Valeurs des champs, dans l'ordre de la description
        /// </summary>
        public object[] values;

        #endregion

        /// <summary>
        /// The size fixes the number of value slots, and every slot starts null, meaning no value
        /// set.
        /// </summary>
        public BinPacket(string name, int size)
        {
            this.name = name;
            this.values = new object[size];
        }
    }
}
