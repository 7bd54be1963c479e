namespace Zenvenor.Editor
{
    partial class FormMain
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
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlMainForm = new System.Windows.Forms.TabControl();
            this.tabPageStateEngine = new System.Windows.Forms.TabPage();
            this.userControlState = new Zenvenor.StateEditor.UserControlStateEditor();
            this.tabPagePacketEngine = new System.Windows.Forms.TabPage();
            this.userControlPacket = new Zenvenor.PacketEditor.UserControlPacketEditor();
            this.tabControlMainForm.SuspendLayout();
            this.tabPageStateEngine.SuspendLayout();
            this.tabPagePacketEngine.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlMainForm
            // 
            this.tabControlMainForm.Controls.Add(this.tabPageStateEngine);
            this.tabControlMainForm.Controls.Add(this.tabPagePacketEngine);
            this.tabControlMainForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMainForm.Location = new System.Drawing.Point(0, 0);
            this.tabControlMainForm.Name = "tabControlMainForm";
            this.tabControlMainForm.SelectedIndex = 0;
            this.tabControlMainForm.Size = new System.Drawing.Size(973, 557);
            this.tabControlMainForm.TabIndex = 0;
            this.tabControlMainForm.SelectedIndexChanged += new System.EventHandler(this.tabControlMainForm_SelectedIndexChanged);
            // 
            // tabPageStateEngine
            // 
            this.tabPageStateEngine.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageStateEngine.Controls.Add(this.userControlState);
            this.tabPageStateEngine.Location = new System.Drawing.Point(4, 22);
            this.tabPageStateEngine.Name = "tabPageStateEngine";
            this.tabPageStateEngine.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStateEngine.Size = new System.Drawing.Size(965, 531);
            this.tabPageStateEngine.TabIndex = 0;
            this.tabPageStateEngine.Text = "State Editor";
            // 
            // userControlState
            // 
            this.userControlState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControlState.Location = new System.Drawing.Point(3, 3);
            this.userControlState.MinimumSize = new System.Drawing.Size(482, 441);
            this.userControlState.Name = "userControlState";
            this.userControlState.Size = new System.Drawing.Size(959, 525);
            this.userControlState.TabIndex = 5;
            // 
            // tabPagePacketEngine
            // 
            this.tabPagePacketEngine.BackColor = System.Drawing.SystemColors.Control;
            this.tabPagePacketEngine.Controls.Add(this.userControlPacket);
            this.tabPagePacketEngine.Location = new System.Drawing.Point(4, 22);
            this.tabPagePacketEngine.Name = "tabPagePacketEngine";
            this.tabPagePacketEngine.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePacketEngine.Size = new System.Drawing.Size(965, 531);
            this.tabPagePacketEngine.TabIndex = 1;
            this.tabPagePacketEngine.Text = "Packet Editor";
            // 
            // userControlPacket
            // 
            this.userControlPacket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControlPacket.Location = new System.Drawing.Point(3, 3);
            this.userControlPacket.Name = "userControlPacket";
            this.userControlPacket.Size = new System.Drawing.Size(959, 525);
            this.userControlPacket.TabIndex = 4;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(973, 557);
            this.Controls.Add(this.tabControlMainForm);
            this.MinimumSize = new System.Drawing.Size(520, 520);
            this.Name = "FormMain";
            this.Text = "Server editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.tabControlMainForm.ResumeLayout(false);
            this.tabPageStateEngine.ResumeLayout(false);
            this.tabPagePacketEngine.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TabControl tabControlMainForm;
        private System.Windows.Forms.TabPage tabPageStateEngine;
        private System.Windows.Forms.TabPage tabPagePacketEngine;
        private Zenvenor.PacketEditor.UserControlPacketEditor userControlPacket;
        private Zenvenor.StateEditor.UserControlStateEditor userControlState;
    }
}
