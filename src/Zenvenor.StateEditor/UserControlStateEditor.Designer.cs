namespace Zenvenor.StateEditor
{
    partial class UserControlStateEditor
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
            this.components = new System.ComponentModel.Container();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonLink = new System.Windows.Forms.Button();
            this.timerSave = new System.Windows.Forms.Timer(this.components);
            this.statusStripContent = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelWhenSaved = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonExport = new System.Windows.Forms.Button();
            this.statusStripContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Location = new System.Drawing.Point(415, 393);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 0;
            this.buttonAdd.Text = "Add State";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelete.Location = new System.Drawing.Point(316, 393);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(93, 23);
            this.buttonDelete.TabIndex = 1;
            this.buttonDelete.Text = "Remove State";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonLink
            // 
            this.buttonLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLink.Location = new System.Drawing.Point(223, 393);
            this.buttonLink.Name = "buttonLink";
            this.buttonLink.Size = new System.Drawing.Size(87, 23);
            this.buttonLink.TabIndex = 2;
            this.buttonLink.Text = "Link 2 State";
            this.buttonLink.UseVisualStyleBackColor = true;
            this.buttonLink.Click += new System.EventHandler(this.buttonLink_Click);
            // 
            // timerSave
            // 
            this.timerSave.Interval = 15000;
            this.timerSave.Tick += new System.EventHandler(this.timerSave_Tick);
            // 
            // statusStripContent
            // 
            this.statusStripContent.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelWhenSaved});
            this.statusStripContent.Location = new System.Drawing.Point(0, 419);
            this.statusStripContent.Name = "statusStripContent";
            this.statusStripContent.Size = new System.Drawing.Size(493, 22);
            this.statusStripContent.TabIndex = 3;
            this.statusStripContent.Text = "statusStripContent";
            // 
            // toolStripStatusLabelWhenSaved
            // 
            this.toolStripStatusLabelWhenSaved.Name = "toolStripStatusLabelWhenSaved";
            this.toolStripStatusLabelWhenSaved.Size = new System.Drawing.Size(59, 17);
            this.toolStripStatusLabelWhenSaved.Text = "Launched";
            // 
            // buttonExport
            // 
            this.buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExport.Location = new System.Drawing.Point(94, 393);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(123, 23);
            this.buttonExport.TabIndex = 5;
            this.buttonExport.Text = "ExportStateMachine";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // UserControlStateEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.statusStripContent);
            this.Controls.Add(this.buttonLink);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonAdd);
            this.MinimumSize = new System.Drawing.Size(482, 441);
            this.Name = "UserControlStateEditor";
            this.Size = new System.Drawing.Size(493, 441);
            this.Load += new System.EventHandler(this.UserControlStateEditor_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UserControlStateEditor_Paint);
            this.statusStripContent.ResumeLayout(false);
            this.statusStripContent.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonLink;
        private System.Windows.Forms.Timer timerSave;
        private System.Windows.Forms.StatusStrip statusStripContent;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelWhenSaved;
        private System.Windows.Forms.Button buttonExport;

    }
}
