/*
 * Turns the edited bubbles and links into C# source text and shows it in a FormPrintGenerate
 * dialog. The caller fills the public allBulles and allLinks lists before the Generate button is
 * pressed. Generate emits an enum with one member per bubble text, then a ReceivePacket method.
 * That method's switch has one case per bubble, holding if/else-if tests on packet names taken
 * from the links that match that bubble.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenvenor.StateEditor.XmlObjects;
using Zenvenor.StateEditor.FormOption;

namespace Zenvenor.StateEditor.FormOption
{
    public partial class FormOptionGenerate : Form
    {
        public FormOptionGenerate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read only by Generate. The order of the bubbles sets both the order of the enum members
        /// and the order of the cases.
        /// </summary>
        public List<BulleTexteXml> allBulles = new List<BulleTexteXml>();
        public List<LinkRepresentationXml> allLinks = new List<LinkRepresentationXml>();

        private void buttonGenerate_Click(object sender, EventArgs e)
        {
            FormPrintGenerate frmPrintGenerate = new FormPrintGenerate();
            frmPrintGenerate.Texte = this.Generate();
            frmPrintGenerate.ShowDialog();
            // Runs only after the modal dialog has closed.
            frmPrintGenerate.Dispose();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private String Generate()
        {
            String texte = "enum states { " + Environment.NewLine;
            foreach (BulleTexteXml bulle in this.allBulles)
            {
                texte += bulle.Texte + "," + Environment.NewLine;
            }
            texte += "}" + Environment.NewLine + Environment.NewLine;

            texte += "public static void ReceivePacket(ref states actualState, ref XmlPacket packet, ref List<XmlPacket> buffer)" + Environment.NewLine;
            texte += "{" + Environment.NewLine;
            texte += "    switch(actualState)" + Environment.NewLine;
            texte += "    {" + Environment.NewLine;
            foreach (BulleTexteXml bulle in this.allBulles)
            {
                texte += "        case states." + bulle.Texte + " :" + Environment.NewLine;
                String tmp = String.Empty;
                foreach (LinkRepresentationXml link in this.allLinks)
                {
                    foreach (int guidLink in bulle.GUIDLinks)
                    {
                        // A link is used for this bubble only when its GUID is listed in the
                        // bubble's GUIDLinks and its GUIDFils equals the bubble's own GUID. A GUID
                        // listed twice emits its branches twice.
                        if (guidLink == link.GUID && link.GUIDFils == bulle.GUID)
                        {
                            String command = String.Empty;
                            // command keeps growing across the packet names, so each branch tests
                            // every name seen so far on this link. For a bubble S with names A
                            // then B, the code emits if(packet.Name == "A") calling S_A, then else
                            // if(packet.Name == "A" || packet.Name == "B") calling S_B.
                            foreach (String packetAdmited in link.AllPacketAdmited)
                            {
                                if (command.Length != 0)
                                {
                                    command += " || packet.Name == \"" + packetAdmited + "\"";
                                }
                                else
                                {
                                    command += "packet.Name == \"" + packetAdmited + "\"";
                                }

                                // tmp is shared by all matching links of the bubble, so only the
                                // first branch of the case opens with if and every later branch
                                // with else if.
                                if (tmp != String.Empty)
                                {
                                    tmp += "            else if(" + command + ")" + Environment.NewLine;
                                }
                                else
                                {
                                    tmp += "            if(" + command + ")" + Environment.NewLine;
                                }

                                tmp += "            {" + Environment.NewLine;
                                if (link.IsClientDeclenche)
                                {
                                    tmp += "                // Déclenché par l'envoie du client" + Environment.NewLine;
                                }
                                else
                                {
                                    tmp += "                // Déclenché par l'envoie du serveur" + Environment.NewLine;
                                }
                                tmp += "                " + bulle.Texte + "_" + packetAdmited + "(ref actualState, ref packet, ref buffer);" + Environment.NewLine;
                                tmp += "            }" + Environment.NewLine;
                            }
                        }
                    }
                }

                // A case with no matching links gets no tests and holds only break. Otherwise a
                // final else throws for any packet name not listed.
                if (tmp != String.Empty)
                {
                    tmp += "            else" + Environment.NewLine;
                    tmp += "            {" + Environment.NewLine;
                    tmp += "                throw new Exception(\"Reception of \" + packet.Name + \" in state " + bulle.Texte + "\");" + Environment.NewLine;
                    tmp += "            }" + Environment.NewLine;
                }

                texte += tmp;

                texte += "            break; " + Environment.NewLine;
            }
            texte += "    }" + Environment.NewLine;
            texte += "}" + Environment.NewLine;

            return texte;

        }
    }
}
