/*
 * Serialized link between two bubbles, referenced by GUID as parent and child, with their names,
 * whether client sending triggers it, and its admitted packet names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zenvenor.StateEditor.XmlObjects
{
    [XmlRoot]
    public class LinkRepresentationXml
    {
        public string NamePere;
        public string NameFils;
        [XmlElement]
        public int GUIDPere;
        [XmlElement]
        public int GUIDFils; 
        [XmlElement]
        public int GUID;
        [XmlElement]
        public bool IsClientDeclenche;
        [XmlArray]
        [XmlArrayItem]
        public List<string> AllPacketAdmited = new List<string>();
    }
}
