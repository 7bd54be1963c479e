using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Zenvenor.Mediator.XmlClasses;

namespace Zenvenor.Mediator.Toolbox
{
    /// <summary>
    /// Lecture et écriture des descriptions de packets
    /// </summary>
    public static class XMLToolbox
    {
        /// <summary>
        /// Built once for List&lt;XmlPacket&gt; and shared by loading and saving.
        /// </summary>
        private static XmlSerializer xmls = new XmlSerializer(typeof(List<XmlPacket>));

        /// <summary>
        /// Charge les descriptions (liste vide si le fichier n'existe pas)
        /// </summary>
        public static IList<XmlPacket> XmlListPacketLoading(string filePath)
        {
            // A missing file gives an empty list; a malformed file makes Deserialize throw
            // InvalidOperationException.
            if (!File.Exists(filePath))
                return new List<XmlPacket>();

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                return (List<XmlPacket>)xmls.Deserialize(fs);
        }

        /// <summary>
        /// Sauvegarde les descriptions
        /// </summary>
        public static void XmlListPacketSaving(string filePath, IList<XmlPacket> allPackets)
        {
            // FileMode.Create replaces any existing file. The list is copied because the
            // serializer accepts only List<XmlPacket>.
            using (FileStream fs = new FileStream(filePath, FileMode.Create))
                xmls.Serialize(fs, new List<XmlPacket>(allPackets));
        }
    }
}
