/*
 * A text bubble control that can be moved and selected, and that copies its position and text into
 * a BulleTexteXml model. A left-button drag on the frame moves the control and repaints the
 * parent. A press that travels less than 10 pixels on each axis toggles selection instead. The
 * delete button sets the model to null before refreshing the parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvenor.StateEditor.XmlObjects;

namespace Zenvenor.StateEditor
{
    public partial class BulleTexte : UserControl
    {
        /// <summary>
        /// The model that the control keeps in step with its state. The Modele setter replaces it,
        /// and the delete button sets it to null, after which Modele returns null.
        /// </summary>
        BulleTexteXml modele = new BulleTexteXml();

        public BulleTexte()
        {
            InitializeComponent();
        }

        public BulleTexteXml Modele
        {
            set
            {
                // Setting Text and Location raises TextChanged and Move, and their handlers write
                // the same values back into the new model.
                this.modele = value;
                this.textBoxTexte.Text = this.modele.Texte;
                this.Location = new Point(modele.X, modele.Y);
            }
            get
            {
                return this.modele;
            }
        }

        /// <summary>
        /// Génération d'un identifiant unique pour cette bulle.
        /// </summary>
        public void GenerateGuid()
        {
            // Stores the 32-bit hash code of a new Guid as the identifier.
            this.modele.GUID = Guid.NewGuid().GetHashCode();
        }
        
        private bool selected = false;
        private bool Clicked = false;
        private int XClicked = 0;
        private int YClicked = 0;
        /// <summary>
        /// Total absolute pointer offset over one press, reset in Mouse_MouseDown. Mouse_Click
        /// compares it to 10.
        /// </summary>
        private int DeltaX = 0;
        private int DeltaY = 0;

        public bool Selected
        {
            get { return this.selected; }
        }

        private void Mouse_Click(object sender, System.EventArgs e)
        {
            // Example: moves of 3 and then 4 pixels in X give DeltaX 7, so the click still toggles
            // selection. A further 5 pixels make 12, and the click is ignored as a drag.
            if (DeltaX < 10 && DeltaY < 10)
            {
                this.selected = !this.selected;

                if (this.selected)
                {
                    this.pictureBoxCadre.BackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                    this.textBoxTexte.BackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                    this.buttonDelete.BackColor = Color.FromKnownColor(KnownColor.ActiveCaption);
                }
                else
                {
                    this.pictureBoxCadre.BackColor = Color.FromKnownColor(KnownColor.Control);
                    this.textBoxTexte.BackColor = Color.FromKnownColor(KnownColor.Control);
                    this.buttonDelete.BackColor = Color.FromKnownColor(KnownColor.Control);
                }
            }
        }

        private void Mouse_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the left button starts a drag, but any button resets the press point and the
            // deltas.
            if (e.Button == MouseButtons.Left) this.Clicked = true;
            XClicked = e.X;
            YClicked = e.Y;

            DeltaX = 0;
            DeltaY = 0;
        }

        private void Mouse_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Clicked = false;
        }

        private void Mouse_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Clicked)
            {
                DeltaX += Math.Abs(e.X - XClicked);
                DeltaY += Math.Abs(e.Y - YClicked);

                // The control itself moves, so the next event's coordinates are relative to its
                // new position and each offset from the press point is a fresh increment.
                this.Left = this.Left + (e.X - XClicked);
                this.Top = this.Top + (e.Y - YClicked);

                if (this.Parent != null) this.Parent.Refresh();
            }
        }

        private void BulleTexte_Move(object sender, EventArgs e)
        {
            this.modele.X = this.Location.X;
            this.modele.Y = this.Location.Y;
        }

        private void textBoxTexte_TextChanged(object sender, EventArgs e)
        {
            this.modele.Texte = this.textBoxTexte.Text;
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            modele = null;
            this.Parent.Refresh();
        }
    }
}
