namespace Zenvenor.StateEditor
{
    partial class LinkRepresentation
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTypePaquet = new System.Windows.Forms.Label();
            this.labelDeclenchement = new System.Windows.Forms.Label();
            this.buttonSuppress = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelTypePaquet
            // 
            this.labelTypePaquet.AutoSize = true;
            this.labelTypePaquet.Location = new System.Drawing.Point(25, 4);
            this.labelTypePaquet.Name = "labelTypePaquet";
            this.labelTypePaquet.Size = new System.Drawing.Size(82, 13);
            this.labelTypePaquet.TabIndex = 0;
            this.labelTypePaquet.Text = "Type de paquet";
            this.labelTypePaquet.DoubleClick += new System.EventHandler(this.Action_DoubleClick);
            // 
            // labelDeclenchement
            // 
            this.labelDeclenchement.AutoSize = true;
            this.labelDeclenchement.Location = new System.Drawing.Point(25, 21);
            this.labelDeclenchement.Name = "labelDeclenchement";
            this.labelDeclenchement.Size = new System.Drawing.Size(76, 13);
            this.labelDeclenchement.TabIndex = 1;
            this.labelDeclenchement.Text = "Déclenche sur";
            this.labelDeclenchement.DoubleClick += new System.EventHandler(this.Action_DoubleClick);
            // 
            // buttonSuppress
            // 
            this.buttonSuppress.AutoSize = true;
            this.buttonSuppress.Location = new System.Drawing.Point(0, 13);
            this.buttonSuppress.Name = "buttonSuppress";
            this.buttonSuppress.Size = new System.Drawing.Size(24, 23);
            this.buttonSuppress.TabIndex = 3;
            this.buttonSuppress.Text = "X";
            this.buttonSuppress.UseVisualStyleBackColor = true;
            this.buttonSuppress.Click += new System.EventHandler(this.buttonSuppress_Click);
            // 
            // LinkRepresentation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.buttonSuppress);
            this.Controls.Add(this.labelDeclenchement);
            this.Controls.Add(this.labelTypePaquet);
            this.Name = "LinkRepresentation";
            this.Size = new System.Drawing.Size(246, 39);
            this.DoubleClick += new System.EventHandler(this.Action_DoubleClick);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelTypePaquet;
        private System.Windows.Forms.Label labelDeclenchement;
        private System.Windows.Forms.Button buttonSuppress;
    }
}
