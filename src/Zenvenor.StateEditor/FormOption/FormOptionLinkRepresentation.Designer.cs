namespace Zenvenor.StateEditor.FormOption
{
    partial class FormOptionLinkRepresentation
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

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxFather = new System.Windows.Forms.ComboBox();
            this.labelFather = new System.Windows.Forms.Label();
            this.labelChildren = new System.Windows.Forms.Label();
            this.listBoxPacketSelection = new System.Windows.Forms.ListBox();
            this.labelPacket = new System.Windows.Forms.Label();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.radioButtonClientSending = new System.Windows.Forms.RadioButton();
            this.radioButtonServerSending = new System.Windows.Forms.RadioButton();
            this.labelTextChildren = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxFather
            // 
            this.comboBoxFather.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFather.FormattingEnabled = true;
            this.comboBoxFather.Location = new System.Drawing.Point(12, 86);
            this.comboBoxFather.Name = "comboBoxFather";
            this.comboBoxFather.Size = new System.Drawing.Size(121, 21);
            this.comboBoxFather.TabIndex = 0;
            this.comboBoxFather.SelectedIndexChanged += new System.EventHandler(this.comboBoxFather_SelectedIndexChanged);
            // 
            // labelFather
            // 
            this.labelFather.AutoSize = true;
            this.labelFather.Location = new System.Drawing.Point(46, 70);
            this.labelFather.Name = "labelFather";
            this.labelFather.Size = new System.Drawing.Size(37, 13);
            this.labelFather.TabIndex = 1;
            this.labelFather.Text = "Father";
            // 
            // labelChildren
            // 
            this.labelChildren.AutoSize = true;
            this.labelChildren.Location = new System.Drawing.Point(218, 70);
            this.labelChildren.Name = "labelChildren";
            this.labelChildren.Size = new System.Drawing.Size(45, 13);
            this.labelChildren.TabIndex = 1;
            this.labelChildren.Text = "Children";
            // 
            // listBoxPacketSelection
            // 
            this.listBoxPacketSelection.FormattingEnabled = true;
            this.listBoxPacketSelection.Location = new System.Drawing.Point(12, 126);
            this.listBoxPacketSelection.Name = "listBoxPacketSelection";
            this.listBoxPacketSelection.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxPacketSelection.Size = new System.Drawing.Size(288, 95);
            this.listBoxPacketSelection.TabIndex = 2;
            this.listBoxPacketSelection.SelectedIndexChanged += new System.EventHandler(this.listBoxPacketSelection_SelectedIndexChanged);
            // 
            // labelPacket
            // 
            this.labelPacket.AutoSize = true;
            this.labelPacket.Location = new System.Drawing.Point(103, 110);
            this.labelPacket.Name = "labelPacket";
            this.labelPacket.Size = new System.Drawing.Size(114, 13);
            this.labelPacket.TabIndex = 3;
            this.labelPacket.Text = "Raise on reception of :";
            // 
            // buttonAccept
            // 
            this.buttonAccept.Location = new System.Drawing.Point(112, 227);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(75, 23);
            this.buttonAccept.TabIndex = 5;
            this.buttonAccept.Text = "Accept";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // radioButtonClientSending
            // 
            this.radioButtonClientSending.AutoSize = true;
            this.radioButtonClientSending.Checked = true;
            this.radioButtonClientSending.Location = new System.Drawing.Point(12, 12);
            this.radioButtonClientSending.Name = "radioButtonClientSending";
            this.radioButtonClientSending.Size = new System.Drawing.Size(171, 17);
            this.radioButtonClientSending.TabIndex = 6;
            this.radioButtonClientSending.TabStop = true;
            this.radioButtonClientSending.Text = "Raise on client packet sending";
            this.radioButtonClientSending.UseVisualStyleBackColor = true;
            this.radioButtonClientSending.CheckedChanged += new System.EventHandler(this.radioButtonClientSending_CheckedChanged);
            // 
            // radioButtonServerSending
            // 
            this.radioButtonServerSending.AutoSize = true;
            this.radioButtonServerSending.Location = new System.Drawing.Point(12, 35);
            this.radioButtonServerSending.Name = "radioButtonServerSending";
            this.radioButtonServerSending.Size = new System.Drawing.Size(175, 17);
            this.radioButtonServerSending.TabIndex = 6;
            this.radioButtonServerSending.Text = "Raise on server packet sending";
            this.radioButtonServerSending.UseVisualStyleBackColor = true;
            // 
            // labelTextChildren
            // 
            this.labelTextChildren.AutoSize = true;
            this.labelTextChildren.Location = new System.Drawing.Point(203, 89);
            this.labelTextChildren.Name = "labelTextChildren";
            this.labelTextChildren.Size = new System.Drawing.Size(0, 13);
            this.labelTextChildren.TabIndex = 7;
            // 
            // FormOptionLinkRepresentation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(310, 254);
            this.Controls.Add(this.labelTextChildren);
            this.Controls.Add(this.radioButtonServerSending);
            this.Controls.Add(this.radioButtonClientSending);
            this.Controls.Add(this.buttonAccept);
            this.Controls.Add(this.labelPacket);
            this.Controls.Add(this.listBoxPacketSelection);
            this.Controls.Add(this.labelChildren);
            this.Controls.Add(this.labelFather);
            this.Controls.Add(this.comboBoxFather);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FormOptionLinkRepresentation";
            this.Text = "FormOptionLinkRepresentation";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxFather;
        private System.Windows.Forms.Label labelFather;
        private System.Windows.Forms.Label labelChildren;
        private System.Windows.Forms.ListBox listBoxPacketSelection;
        private System.Windows.Forms.Label labelPacket;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.RadioButton radioButtonClientSending;
        private System.Windows.Forms.RadioButton radioButtonServerSending;
        private System.Windows.Forms.Label labelTextChildren;
    }
}
