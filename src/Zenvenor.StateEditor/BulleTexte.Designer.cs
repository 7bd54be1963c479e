namespace Zenvenor.StateEditor
{
    partial class BulleTexte
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxCadre = new System.Windows.Forms.PictureBox();
            this.textBoxTexte = new System.Windows.Forms.TextBox();
            this.buttonDelete = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCadre)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxCadre
            // 
            this.pictureBoxCadre.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxCadre.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxCadre.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxCadre.Name = "pictureBoxCadre";
            this.pictureBoxCadre.Size = new System.Drawing.Size(216, 42);
            this.pictureBoxCadre.TabIndex = 1;
            this.pictureBoxCadre.TabStop = false;
            this.pictureBoxCadre.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Mouse_MouseMove);
            this.pictureBoxCadre.Click += new System.EventHandler(this.Mouse_Click);
            this.pictureBoxCadre.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Mouse_MouseDown);
            this.pictureBoxCadre.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Mouse_MouseUp);
            // 
            // textBoxTexte
            // 
            this.textBoxTexte.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxTexte.Location = new System.Drawing.Point(3, 10);
            this.textBoxTexte.Name = "textBoxTexte";
            this.textBoxTexte.Size = new System.Drawing.Size(182, 20);
            this.textBoxTexte.TabIndex = 2;
            this.textBoxTexte.TextChanged += new System.EventHandler(this.textBoxTexte_TextChanged);
            // 
            // buttonDelete
            // 
            this.buttonDelete.AutoSize = true;
            this.buttonDelete.Location = new System.Drawing.Point(191, 18);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(24, 23);
            this.buttonDelete.TabIndex = 3;
            this.buttonDelete.Text = "X";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // BulleTexte
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.textBoxTexte);
            this.Controls.Add(this.pictureBoxCadre);
            this.Name = "BulleTexte";
            this.Size = new System.Drawing.Size(216, 42);
            this.Move += new System.EventHandler(this.BulleTexte_Move);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCadre)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.PictureBox pictureBoxCadre;
        private System.Windows.Forms.TextBox textBoxTexte;
        private System.Windows.Forms.Button buttonDelete;
    }
}
