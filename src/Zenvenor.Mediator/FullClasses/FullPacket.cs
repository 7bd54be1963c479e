using System.Collections.Generic;
using Zenvenor.Mediator.BinaryClasses;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.Mediator.XmlClasses;

namespace Zenvenor.Mediator.FullClasses
{
    /// <summary>
    /// Packet complet : les valeurs (BinPacket) et leur description (XmlPacket)
    /// </summary>
    public class FullPacket
    {
        #region FIELDS

        private readonly BinPacket binaryFrame;
        private readonly XmlPacket xmlFrame;

        #endregion

        /// <summary>
        /// Construit un packet à partir d'une copie des valeurs données
        /// </summary>
        public FullPacket(BinPacket binaryFrame, XmlPacket xmlFrame)
        {
            // The values are copied into a new BinPacket named and sized after the description, so
            // edits through the indexer never reach the caller's array. Extra incoming values make
            // CopyTo throw; missing ones leave the trailing slots at their initial value.
            this.xmlFrame = xmlFrame;
            this.binaryFrame = new BinPacket(xmlFrame.Name, xmlFrame.Fields.Count);
            binaryFrame.values.CopyTo(this.binaryFrame.values, 0);
        }

        #region PROPERTIES

        public BinPacket BinaryFrame { get { return binaryFrame; } }

        public XmlPacket XmlFrame { get { return xmlFrame; } }

        public string Name { get { return xmlFrame.Name; } }

        public int FieldsArraySize { get { return binaryFrame.values.Length; } }

        public IList<XmlField> FieldsDescription { get { return xmlFrame.Fields; } }

        /// <summary>
        /// Valeur d'un champ par son nom
        /// </summary>
        public object this[string fieldName]
        {
            // An unknown name throws BadFunctionUseException rather than reading or writing any
            // slot.
            get { return binaryFrame.values[IndexOf(fieldName)]; }
            set { binaryFrame.values[IndexOf(fieldName)] = value; }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Retourne un packet de même description, sans valeur
        /// </summary>
        public FullPacket CloneEmpty()
        {
            // The fresh BinPacket's values are copied over the new ones, so the result holds only
            // initial values.
            return new FullPacket(new BinPacket(Name, FieldsArraySize), xmlFrame);
        }

        private int IndexOf(string fieldName)
        {
            // The comparison is ordinal and case-sensitive, and the first field wins if two share
            // a name.
            int index = xmlFrame.Fields.FindIndex(f => f.Name == fieldName);
            if (index < 0)
                throw new BadFunctionUseException("Champ " + fieldName + " inconnu dans le packet " + Name);

            return index;
        }

        #endregion
    }
}
