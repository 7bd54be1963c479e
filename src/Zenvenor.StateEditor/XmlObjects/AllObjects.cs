/*
 * Root element for XmlSerializer, holding the text bubbles and the links as two lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Zenvenor.StateEditor.XmlObjects
{
    [XmlRoot]
    public class AllObjects
    {
        /// <summary>
        /// Starts empty, so a fresh instance serializes without null lists.
        /// </summary>
        [XmlArray()]
        [XmlArrayItem]
        public List<BulleTexteXml> allBulesText = new List<BulleTexteXml>();
        [XmlArray()]
        [XmlArrayItem]
        public List<LinkRepresentationXml> allLinks = new List<LinkRepresentationXml>();
    }
}
