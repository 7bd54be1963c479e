/*
 * Shows a link model as two coloured labels and lets the user edit or clear it. A double-click
 * reloads the packet list from the stored XML path and opens FormOptionLinkRepresentation on the
 * current model. Confirmed edits pass back through the Modele setter, which rebuilds the labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenvenor.Mediator.Toolbox;
using Zenvenor.Mediator.XmlClasses;
using Zenvenor.StateEditor.XmlObjects;
using Zenvenor.StateEditor.FormOption;

namespace Zenvenor.StateEditor
{
    public partial class LinkRepresentation : UserControl
    {
        private LinkRepresentationXml modele = new LinkRepresentationXml(); 
        /// <summary>
        /// Stays null when the parameterless constructor is used. Action_DoubleClick passes it to
        /// XmlListPacketLoading as it stands.
        /// </summary>
        private String xmlFilePathPacket = null;

        public LinkRepresentation()
        {
            InitializeComponent();
        }

        public LinkRepresentation(string XMLFilePathPacket)
            : this()
        {
            this.xmlFilePathPacket = XMLFilePathPacket;
        }

        public LinkRepresentationXml Modele
        {
            set
            {
                this.modele = value;

                // A null model leaves the labels showing their previous text and colours.
                if (modele == null)
                    return;

                if (modele.IsClientDeclenche)
                {
                    this.labelTypePaquet.Text = "Send by the client";
                    this.labelTypePaquet.ForeColor = Color.Blue;
                    this.labelDeclenchement.ForeColor = Color.Blue;
                }
                else
                {
                    this.labelTypePaquet.Text = "Send by the server";
                    this.labelTypePaquet.ForeColor = Color.Red;
                    this.labelDeclenchement.ForeColor = Color.Red;
                }

                // Rebuilt on each assignment. For example, packets A and B give "Raise on : A B".
                this.labelDeclenchement.Text = "Raise on :";
                foreach (String packetAdmited in this.modele.AllPacketAdmited)
                {
                    this.labelDeclenchement.Text += " " + packetAdmited;
                }
            }
            get
            {
                return this.modele;
            }
        }

        /// <summary>
        /// Génération d'un identifiant unique pour ce lien.
        /// </summary>
        public void GenerateGuid()
        {
            this.modele.GUID = Guid.NewGuid().GetHashCode();
        }

        private void Action_DoubleClick(object sender, EventArgs e)
        {
            // The packet list is loaded anew on every double-click rather than cached.
            IList<XmlPacket> allXmlPacket = XMLToolbox.XmlListPacketLoading(this.xmlFilePathPacket);

            FormOptionLinkRepresentation formOption = new FormOptionLinkRepresentation();
            formOption.Modele = this.Modele;
            formOption.AllXmlPacket = allXmlPacket;

            DialogResult result = formOption.ShowDialog();

            if (result == DialogResult.OK)
            {
                // Assigning through the setter rather than the field updates the label text and
                // colours.
                this.Modele = formOption.Modele;
                this.Parent.Refresh();
            }
            formOption.Dispose();
        }

        private void buttonSuppress_Click(object sender, EventArgs e)
        {
            // Modele returns null from here on, and the parent is refreshed right away.
            this.modele = null;
            this.Parent.Refresh();
        }
    }
}
