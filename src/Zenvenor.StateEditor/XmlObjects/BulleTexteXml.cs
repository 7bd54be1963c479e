/*
 * Serialized state of one bubble: its text, position, integer GUID and the GUIDs of links attached
 * to it, saved and reloaded by the editor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zenvenor.StateEditor.XmlObjects
{
    [XmlRoot]
    public class BulleTexteXml
    {
        [XmlElement]
        public string Texte;
        [XmlElement]
        public int X;
        [XmlElement]
        public int Y;
        [XmlElement]
        public int GUID;
        [XmlArray]
        [XmlArrayItem]
        public List<int> GUIDLinks = new List<int>();
    }
}
