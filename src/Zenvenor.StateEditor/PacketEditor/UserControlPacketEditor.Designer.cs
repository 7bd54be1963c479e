namespace Zenvenor.PacketEditor
{
    partial class UserControlPacketEditor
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
            this.propertyGridPackets = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGridPackets
            // 
            this.propertyGridPackets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridPackets.Location = new System.Drawing.Point(0, 0);
            this.propertyGridPackets.Name = "propertyGridPackets";
            this.propertyGridPackets.Size = new System.Drawing.Size(493, 441);
            this.propertyGridPackets.TabIndex = 0;
            // 
            // UserControlPacketEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertyGridPackets);
            this.Name = "UserControlPacketEditor";
            this.Size = new System.Drawing.Size(493, 441);
            this.Load += new System.EventHandler(this.UserControlPacketEditor_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PropertyGrid propertyGridPackets;
    }
}
