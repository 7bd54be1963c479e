namespace Zenvenor.Mediator.XmlClasses
{
    /// <summary>
    /// Description d'un champ de packet
    /// </summary>
    public class XmlField
    {
        #region PROPERTIES

        /// <summary>
        /// Nom du champ (et de sa colonne en base)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Type .NET du champ (voir TypeDatabase.AllBaseTypeStrings)
        /// </summary>
        public string SystemType { get; set; }

        /// <summary>
        /// Le champ est il obligatoire ?
        /// </summary>
        public bool NotNull { get; set; }

        /// <summary>
        /// Le champ est il l'identifiant (clef primaire) ?
        /// </summary>
        public bool IsIDPK { get; set; }

        #endregion

        /// <summary>
        /// Returns only Name, so lists and debug output show the field name. Null when no name was
        /// set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
