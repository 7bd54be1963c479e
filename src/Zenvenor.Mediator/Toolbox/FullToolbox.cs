using System;
using System.Collections.Generic;
using System.IO;
using Zenvenor.Mediator.BinaryClasses;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.Mediator.FullClasses;
using Zenvenor.Mediator.XmlClasses;

namespace Zenvenor.Mediator.Toolbox
{
    /// <summary>
    /// Création des packets à partir de leurs descriptions (Packets.xml du dossier de l'application)
    /// </summary>
    public sealed class FullToolbox
    {
        #region STATIC FIELDS

        /// <summary>
        /// The descriptions are loaded once, when this instance is built. A missing Packets.xml
        /// gives an empty list, so every later lookup throws.
        /// </summary>
        public static readonly FullToolbox Instance = new FullToolbox();

        #endregion

        /// <summary>
        /// Descriptions de tous les packets
        /// </summary>
        public IList<XmlPacket> allPackets = XMLToolbox.XmlListPacketLoading(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Packets.xml"));

        private FullToolbox()
        {
        }

        /// <summary>
        /// Créé un packet vide à partir du nom de sa description
        /// </summary>
        public FullPacket CreateFullPacket(string name)
        {
            XmlPacket xml = GetXmlPacket(name);
            // Every value starts at its initial value; the array size follows the description's
            // field count.
            return new FullPacket(new BinPacket(name, xml.Fields.Count), xml);
        }

        /// <summary>
        /// Associe un packet reçu à sa description
        /// </summary>
        public FullPacket PackBinPacketToFullPacket(BinPacket packet)
        {
            // Throws if packet.name matches no description; the received values are copied, not
            // shared.
            return new FullPacket(packet, GetXmlPacket(packet.name));
        }

        private XmlPacket GetXmlPacket(string name)
        {
            // Linear, case-sensitive search; with repeated names the first description wins.
            foreach (XmlPacket xml in allPackets)
                if (xml.Name == name)
                    return xml;

            throw new BadFunctionUseException("Packet " + name + " inconnu");
        }
    }
}
