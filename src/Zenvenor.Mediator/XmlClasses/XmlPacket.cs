using System.Collections.Generic;

namespace Zenvenor.Mediator.XmlClasses
{
    /// <summary>
    /// Description d'un packet (lue dans Packets.xml)
    /// </summary>
    public class XmlPacket
    {
        #region PROPERTIES

        /// <summary>
        /// Nom du packet (et de sa table en base)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description du packet (commentaire de la table)
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Le packet doit il être chargé en base ?
        /// </summary>
        public bool ChargerEnBase { get; set; }

        /// <summary>
        /// Champs du packet
        /// </summary>
        public List<XmlField> Fields { get; set; } = new List<XmlField>();

        #endregion

        /// <summary>
        /// Returns only Name, so lists and debug output show the packet name. Null when no name was
        /// set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
