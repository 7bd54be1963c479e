/*
 * Edits one LinkRepresentationXml in a dialog: which of two states is the parent, whether the link
 * fires on client or server packet sending, and which packet names it accepts. A caller sets
 * Modele after construction. The setter fills the combo with the parent and child names, sets the
 * radio buttons and reselects the packets. Each control's change handler writes straight into the
 * model, so Accept only closes with OK. OnSetup stops the list's handler from writing back while
 * SelectFromModel selects items from code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Zenvenor.StateEditor.XmlObjects;
using Zenvenor.Mediator.XmlClasses;
using Zenvenor.Mediator.Toolbox;

namespace Zenvenor.StateEditor.FormOption
{
    public partial class FormOptionLinkRepresentation : Form
    {
        public readonly string xmlFilePathOfPacket = Path.Combine(Application.StartupPath, "Packets.xml");

        /// <summary>
        /// True only while SelectFromModel changes the selection from code. Without it,
        /// SelectedIndices.Clear() and each Add would fire
        /// listBoxPacketSelection_SelectedIndexChanged. That handler would rebuild AllPacketAdmited
        /// from a partial selection. For example, if A and B are admitted, adding A would reduce
        /// the model to [A], and B would then not be found.
        /// </summary>
        private bool OnSetup = false;

        public FormOptionLinkRepresentation()
        {
            InitializeComponent();
        }
        public FormOptionLinkRepresentation(string XMLFilePathPacket)
            : this()
        {
            // Goes through the AllXmlPacket setter, which fills the list box and selects against
            // the current model (still the default one here).
            AllXmlPacket = XMLToolbox.XmlListPacketLoading(XMLFilePathPacket);
        }

        private LinkRepresentationXml modele = new LinkRepresentationXml();
        /// <summary>
        /// Combo item 0 is always the parent name and item 1 the child. Setting SelectedIndex to 0
        /// fires comboBoxFather_SelectedIndexChanged. That shows the child name, finds it equal to
        /// NameFils and swaps nothing. Setting the client radio fires its CheckedChanged, which
        /// writes the same value back to the model.
        /// </summary>
        public LinkRepresentationXml Modele
        {
            get { return modele; }
            set 
            { 
                modele = value;
                comboBoxFather.Items.Clear();
                comboBoxFather.Items.Add(modele.NamePere);
                comboBoxFather.Items.Add(modele.NameFils);
                comboBoxFather.SelectedIndex = 0;
                radioButtonClientSending.Checked = modele.IsClientDeclenche;
                radioButtonServerSending.Checked = !radioButtonClientSending.Checked;
                SelectFromModel();
            }
        }

        private IList<XmlPacket> allXmlPacket = new List<XmlPacket>();
        /// <summary>
        /// Rebuilds the list box from packet names, then reapplies the model's selection. Matching
        /// is by string, so two packets with the same name are both selected.
        /// </summary>
        public IList<XmlPacket> AllXmlPacket
        {
            get { return allXmlPacket; }
            set {
                listBoxPacketSelection.Items.Clear();
                allXmlPacket = value;
                foreach (var s in allXmlPacket)
                    listBoxPacketSelection.Items.Add(s.Name);    
                SelectFromModel();
            }
        }

        /// <summary>
        /// Selects each list entry whose text appears in AllPacketAdmited. Admitted names with no
        /// list entry stay in the model until the user next changes the selection.
        /// </summary>
        private void SelectFromModel()
        {
            OnSetup = true;
                
            listBoxPacketSelection.SelectedIndices.Clear();
            for (int i = 0; i < listBoxPacketSelection.Items.Count; i++)
                if (modele.AllPacketAdmited.Contains(listBoxPacketSelection.Items[i].ToString()))
                    listBoxPacketSelection.SelectedIndices.Add(i);
         
            OnSetup = false;
        }

        /// <summary>
        /// The model is already updated by the change handlers; this only sets the dialog result.
        /// </summary>
        private void buttonAccept_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Replaces the admitted list with the currently selected names, in list order. Any
        /// admitted name that has no entry in the list box is dropped at this point.
        /// </summary>
        private void listBoxPacketSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!OnSetup)
            {
                modele.AllPacketAdmited = new List<string>();
                for (int i = 0; i < listBoxPacketSelection.SelectedItems.Count; i++)
                    modele.AllPacketAdmited.Add(listBoxPacketSelection.SelectedItems[i].ToString());
            }
        }

        /// <summary>
        /// The label shows the entry that is not selected, which is the child. If it differs from
        /// NameFils, the user chose the other entry as parent, so the names and GUIDs swap.
        /// Example: Pere "Idle"/1, Fils "Run"/2. Picking index 1 makes Pere "Run"/2 and Fils
        /// "Idle"/1. Picking index 0 swaps them back, because the combo items never reorder.
        /// </summary>
        private void comboBoxFather_SelectedIndexChanged(object sender, EventArgs e)
        {
            int temp;
            if (comboBoxFather.SelectedIndex == 0)
            {
                labelTextChildren.Text = comboBoxFather.Items[1].ToString();
                if (labelTextChildren.Text != modele.NameFils)
                {
                    modele.NameFils = labelTextChildren.Text;
                    modele.NamePere = comboBoxFather.SelectedItem.ToString();
                    temp = modele.GUIDFils;
                    modele.GUIDFils = modele.GUIDPere;
                    modele.GUIDPere = temp;
                }
            }
            else if (comboBoxFather.SelectedIndex == 1)
            {
                labelTextChildren.Text = comboBoxFather.Items[0].ToString();
                if (labelTextChildren.Text != modele.NameFils)
                {
                    modele.NameFils = labelTextChildren.Text;
                    modele.NamePere = comboBoxFather.SelectedItem.ToString();
                    temp = modele.GUIDFils;
                    modele.GUIDFils = modele.GUIDPere;
                    modele.GUIDPere = temp;
                }
            }
        }

        /// <summary>
        /// Only the client radio has a handler. Checking the server radio unchecks this one in the
        /// same container, which also fires this.
        /// </summary>
        private void radioButtonClientSending_CheckedChanged(object sender, EventArgs e)
        {
            modele.IsClientDeclenche = radioButtonClientSending.Checked;
        }

    }
}
