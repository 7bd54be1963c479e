/*
 * A canvas that holds state bubbles and links between them as child controls, each tracked in a
 * parallel list. Buttons add, remove, link and export. The Paint handler purges entries whose
 * Modele is null, draws each parent-to-child line and places the link control on it. State
 * persists to an XML file. It is loaded on Load, except in the devenv process, and saved on each
 * 15-second timer tick and through SaveState. A failed load sets loadingFailed, which blocks
 * saving and keeps the timer off, so the unreadable file is not overwritten.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using Zenvenor.StateEditor.FormOption;
using Zenvenor.StateEditor.XmlObjects;
using Zenvenor.Mediator.Toolbox;
using System.Xml;
using System.Drawing;
using System.Diagnostics;

namespace Zenvenor.StateEditor
{
    public partial class UserControlStateEditor : UserControl
    {
        /// <summary>
        /// These lists mirror the BulleTexte and LinkRepresentation children of Controls; removing
        /// an item must remove it from both, as the delete and Check methods do.
        /// </summary>
        private List<BulleTexte> allBulleText = new List<BulleTexte>();
        private List<LinkRepresentation> allLinks = new List<LinkRepresentation>();

        /// <summary>
        /// Le fichier des états n'a pas pu être lu : il n'est pas écrasé
        /// </summary>
        private bool loadingFailed = false;

        /// <summary>
        /// One serializer for AllObjects, shared by loading and saving.
        /// </summary>
        private static XmlSerializer xmls = new XmlSerializer(typeof(AllObjects));
        public static string xmlFileNameState = "States.xml";
        /// <summary>
        /// Computed once from the default file name, so setting XMLFileNameState later does not
        /// change this path.
        /// </summary>
        public static string xmlFilePathState = Path.Combine(Application.StartupPath, xmlFileNameState);
        public static string xmlFilePathPacket = Path.Combine(Application.StartupPath, "Packets.xml");

        public static string XMLFileNameState
        {
            get { return UserControlStateEditor.xmlFileNameState; }
            set { UserControlStateEditor.xmlFileNameState = value; }
        }

        public static string XMLFilePathState
        {
            get { return UserControlStateEditor.xmlFilePathState; }
            set { UserControlStateEditor.xmlFilePathState = value; }
        }


        public static string XMLFilePathPacket
        {
            get { return UserControlStateEditor.xmlFilePathPacket; }
            set { UserControlStateEditor.xmlFilePathPacket = value; }
        }

        public UserControlStateEditor()
        {
            InitializeComponent();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            BulleTexte calque = new BulleTexte();
            calque.GenerateGuid();
            Controls.Add(calque);
            allBulleText.Add(calque);
        }

        /// <summary>
        /// The index only advances when nothing is removed, because RemoveAt shifts the next bubble
        /// into slot i. Links to a removed bubble stay here. Paint later finds their endpoint
        /// missing, nulls their model, and CheckLinks drops them, which Refresh triggers.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < allBulleText.Count; )
            {
                if (allBulleText[i].Selected)
                {
                    Controls.Remove(allBulleText[i]);
                    allBulleText.RemoveAt(i);
                }
                else
                    ++i;
            }
            Refresh();
        }


        /// <summary>
        /// Removes links whose model Paint has nulled. Decrementing j rechecks the element that
        /// shifted into the freed slot.
        /// </summary>
        private void CheckLinks()
        {
            for (int j = 0; j < allLinks.Count; j++)
                if (allLinks[j].Modele == null)
                {
                    Controls.Remove(allLinks[j]);
                    allLinks.Remove(allLinks[j]);
                    j--;
                }
        }


        /// <summary>
        /// Same pattern for bubbles: remove from both Controls and the list, then step back one
        /// index.
        /// </summary>
        private void CheckBulleText()
        {
            for (int j = 0; j < allBulleText.Count; j++)
                if (allBulleText[j].Modele == null)
                {
                    Controls.Remove(allBulleText[j]);
                    allBulleText.Remove(allBulleText[j]);
                    j--;
                }
        }


        private void UserControlStateEditor_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Pen bleu = new Pen(Color.Blue, 2), rouge = new Pen(Color.Red, 2);

            CheckLinks();
            CheckBulleText();

            // The link control sits 35% of the way from the parent point toward a point 50 px up
            // and left of the child's top. Example: from (100,200) to (300,400), Ox = 65 +
            // 250*0.35 = 152 and Oy = 130 + 350*0.35 = 252.
            float coef = 0.65f;

            for (int j = 0; j < allLinks.Count; j++)
            {
                bool link1 = false;
                bool link2 = false;
                for (int i = 0; i < allBulleText.Count; i++)
                {
                    // Bottom-centre of bubble i, the line's start when this bubble is the link's
                    // parent.
                    Point haut = new Point(allBulleText[i].Location.X + allBulleText[i].ClientSize.Width / 2, allBulleText[i].Location.Y + allBulleText[i].ClientSize.Height);
                    if (allLinks[j].Modele.GUIDPere == allBulleText[i].Modele.GUID)
                    {
                        link1 = true;
                        foreach (BulleTexte bulleFils in allBulleText)
                            if (allLinks[j].Modele.GUIDFils == bulleFils.Modele.GUID)
                            {
                                link2 = true;
                                Pen crayon = rouge;
                                // Blue for client-triggered links, red otherwise.
                                if (allLinks[j].Modele.IsClientDeclenche)
                                    crayon = bleu;
                                Point bas = new Point(bulleFils.Location.X + bulleFils.ClientSize.Width / 2, bulleFils.Location.Y);
                                graphics.DrawLine(crayon, haut, bas);
                                int Ox=(int)(haut.X * coef + (bas.X-50) * (1-coef));
                                int Oy=(int)(haut.Y * coef + (bas.Y-50) * (1-coef));
                                allLinks[j].Location = new Point(Ox, Oy);
                            }
                    }

                }
                // A missing parent or child marks the link dead. Refresh repaints at once, and
                // CheckLinks then removes the link. The pens are disposed before returning because
                // this pass stops here.
                if (!link1 || !link2)
                {
                    allLinks[j].Modele = null;
                    bleu.Dispose();
                    rouge.Dispose();
                    this.Refresh();
                    return;
                }
            }
            bleu.Dispose();
            rouge.Dispose();
        }

        /// <summary>
        /// Takes the first two selected bubbles in list order; a third selection aborts. b1 is
        /// offered as the default parent.
        /// </summary>
        private void buttonLink_Click(object sender, EventArgs e)
        {

            BulleTexte b1 = null;
            BulleTexte b2 = null;

            for (int i = 0; i < allBulleText.Count; i++)
            {
                if (allBulleText[i].Selected)
                    if (b1 == null)
                        b1 = allBulleText[i];
                    else if (b2 == null)
                        b2 = allBulleText[i];
                    else
                    {
                        MessageBox.Show(this, "Please select 2 (and only 2) states");
                        return;
                    }
                this.Refresh();
            }

            if (b1 == null || b2 == null)
            {
                MessageBox.Show(this, "Please select at least 2 states");
                return;
            }
            else
            {
                FormOptionLinkRepresentation frm = new FormOptionLinkRepresentation(XMLFilePathPacket);

                // Reassigning Modele after setting names is what runs the setter that fills the
                // dialog's combo and radios.
                LinkRepresentationXml calq = frm.Modele;
                calq.NamePere = b1.Modele.Texte;
                calq.NameFils = b2.Modele.Texte;
                frm.Modele = calq;

                DialogResult result = frm.ShowDialog();
                if (result == DialogResult.OK)
                {
                    LinkRepresentation temp = new LinkRepresentation(XMLFilePathPacket);
                    temp.Modele = frm.Modele;
                    temp.GenerateGuid();
                    // Parent and child GUIDs are resolved by comparing names. If both bubbles
                    // share the same text, b1 always becomes the parent. Both bubbles then record
                    // the new link's GUID.
                    if (frm.Modele.NamePere == b1.Modele.Texte)
                    {
                        temp.Modele.GUIDFils = b2.Modele.GUID;
                        temp.Modele.GUIDPere = b1.Modele.GUID;

                    }
                    else
                    {
                        temp.Modele.GUIDFils = b1.Modele.GUID;
                        temp.Modele.GUIDPere = b2.Modele.GUID;
                    }
                    b1.Modele.GUIDLinks.Add(temp.Modele.GUID);
                    b2.Modele.GUIDLinks.Add(temp.Modele.GUID);
                    Controls.Add(temp);
                    allLinks.Add(temp);
                }
                frm.Dispose();
                this.Refresh();

            }
        }

        /// <summary>
        /// Builds AllObjects from the live controls' models in list order and returns whether the
        /// write succeeded.
        /// </summary>
        private bool SaveXml()
        {
            if (loadingFailed)
                return false;
            AllObjects allobjects = new AllObjects();
            for (int i = 0; i < allBulleText.Count; i++)
                allobjects.allBulesText.Add(allBulleText[i].Modele);
            for (int i = 0; i < allLinks.Count; i++)
                allobjects.allLinks.Add(allLinks[i].Modele);
            return XmlAllObjectsSaving(xmlFilePathState, allobjects);
        }

        private void LoadXml()
        {
            for (int i = 0; i < allBulleText.Count; )
                allBulleText[i].Parent.Controls.Remove(allBulleText[i]);

            // A missing file gives an empty AllObjects, so the editor starts blank with saving
            // enabled; only an unreadable file yields null.
            AllObjects allobjects = XmlAllObjectsLoading(xmlFilePathState);
            loadingFailed = (allobjects == null);
            if (loadingFailed)
                return;

            // Links are created before bubbles; their endpoints are matched by GUID only when
            // Paint runs.
            foreach (LinkRepresentationXml xml in allobjects.allLinks)
            {
                LinkRepresentation temp = new LinkRepresentation(XMLFilePathPacket);
                temp.Modele = xml;
                this.Controls.Add(temp);
                allLinks.Add(temp);
            }


            foreach (BulleTexteXml xml in allobjects.allBulesText)
            {
                BulleTexte temp = new BulleTexte();
                temp.Modele = xml;
                this.Controls.Add(temp);
                allBulleText.Add(temp);
            }
        }

        /// <summary>
        /// A missing file is not an error. XmlResolver is null, so the reader does not resolve
        /// external resources referenced by the file. Any exception shows a message and returns
        /// null, which LoadXml treats as failure.
        /// </summary>
        private static AllObjects XmlAllObjectsLoading(string filePath)
        {
            AllObjects allObjects = new AllObjects();
            if (!File.Exists(filePath))
                return allObjects;

            FileStream fs = null;
            try
            {
                fs = new FileStream(filePath, FileMode.Open);
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(fs, settings))
                    allObjects = (AllObjects)xmls.Deserialize(reader);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Impossible de charger le fichier de configuration : " + filePath + "(" + ex.Message + ")");
                allObjects = null;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            return allObjects;
        }

        private bool XmlAllObjectsSaving(string filePath, AllObjects allObjects)
        {
            FileStream fs = null;
            try
            {
                // FileMode.Create truncates an existing file. True is returned only after
                // serialization completes; errors are shown and give false.
                fs = new FileStream(filePath, FileMode.Create);
                xmls.Serialize(fs, allObjects);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Impossible de sauvegarder le fichier de configuration : " + filePath + "(" + ex.Message + ")");
                return false;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// The status label changes only after a successful save.
        /// </summary>
        private void timerSave_Tick(object sender, EventArgs e)
        {
            if (SaveXml())
                this.toolStripStatusLabelWhenSaved.Text = "Saved on " + System.DateTime.Now.ToString("T");
        }

        /// <summary>
        /// Matches FormClosingEventHandler so a host form can subscribe it; the save result is
        /// ignored.
        /// </summary>
        public void SaveState(object sender, FormClosingEventArgs e)
        {
            SaveXml();
        }

        private void UserControlStateEditor_Load(object sender, EventArgs e)
        {
            // Inside the designer process, nothing is loaded and the timer stays off, so the
            // design surface neither reads nor writes the state file.
            if (Process.GetCurrentProcess().ProcessName != "devenv")
            {
                LoadXml();
                timerSave.Enabled = !loadingFailed;
            }
        }

        /// <summary>
        /// Hands the current bubble and link models to FormOptionGenerate; the dialog is disposed
        /// once it closes.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            FormOptionGenerate frm = new FormOptionGenerate();
            List<BulleTexteXml> allBullesXml = new List<BulleTexteXml>();
            List<LinkRepresentationXml> AllLinkXml = new List<LinkRepresentationXml>();

            foreach (BulleTexte temp in allBulleText)
                allBullesXml.Add(temp.Modele);

            foreach (LinkRepresentation temp in allLinks)
                AllLinkXml.Add(temp.Modele);
            frm.allBulles = allBullesXml;
            frm.allLinks = AllLinkXml;
            frm.ShowDialog();
            frm.Dispose();
        }

    }
}
