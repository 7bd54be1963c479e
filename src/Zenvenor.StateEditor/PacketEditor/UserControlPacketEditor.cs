/*
 * Lets the user edit the packet descriptions in a property grid. On load the list is read from
 * XMLFilePathPacket, or left empty when the file is missing, and wrapped in a PacketList so the
 * grid shows it as one editable collection property. SaveState has a FormClosing handler signature
 * and writes the grid's list back to the same path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Zenvenor.Mediator.Toolbox;
using Zenvenor.Mediator.XmlClasses;

namespace Zenvenor.PacketEditor
{
    public partial class UserControlPacketEditor : UserControl
    {
        public static string xmlFileNamePacket = "Packets.xml";
        /// <summary>
        /// Computed once when the type initializes, so setting XMLFileNamePacket later does not
        /// change this path.
        /// </summary>
        public static string xmlFilePathPacket = Path.Combine(Application.StartupPath, xmlFileNamePacket);

        public static string XMLFileNamePacket
        {
            get { return UserControlPacketEditor.xmlFileNamePacket; }
            set { UserControlPacketEditor.xmlFileNamePacket = value; }
        }

        public static string XMLFilePathPacket
        {
            get { return UserControlPacketEditor.xmlFilePathPacket; }
            set { UserControlPacketEditor.xmlFilePathPacket = value; }
        }

        /// <summary>
        /// Liste des packets éditée par la grille (ajout, suppression et édition par les éditeurs de collection)
        /// </summary>
        private class PacketList
        {
            /// <summary>
            /// The grid edits this list in place, so SaveState writes whatever was added, removed
            /// or changed.
            /// </summary>
            public List<XmlPacket> Packets { get; set; }
        }

        public UserControlPacketEditor()
        {
            InitializeComponent();
        }

        private void UserControlPacketEditor_Load(object sender, EventArgs e)
        {
            PacketList packets = new PacketList();
            // The loaded list is copied into a new List, so the grid edits the copy.
            packets.Packets = new List<XmlPacket>(XMLToolbox.XmlListPacketLoading(XMLFilePathPacket));
            propertyGridPackets.SelectedObject = packets;
        }

        public void SaveState(object sender, FormClosingEventArgs e)
        {
            // Rien à sauvegarder tant que les packets n'ont pas été chargés
            PacketList packets = propertyGridPackets.SelectedObject as PacketList;
            // SelectedObject is null until Load has run, so closing before that saves nothing and
            // leaves the file untouched.
            if (packets != null)
                XMLToolbox.XmlListPacketSaving(XMLFilePathPacket, packets.Packets);
        }
    }
}
