using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Zenvenor.Editor
{
    /// <summary>
    /// Main form for Zenvenor server editor.
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// File path directory of datas folder
        /// </summary>
        public readonly string FilePaths = Path.Combine(Application.StartupPath, "..", "datas");

        public FormMain()
        {
            // The paths are static and set after InitializeComponent, so the user controls'
            // constructors run before these paths are assigned. The datas folder sits one level
            // above the startup folder, and GetFullPath resolves the "..".
            InitializeComponent();
            // Give file(s) path to states control
            Zenvenor.StateEditor.UserControlStateEditor.XMLFilePathState =
                Path.GetFullPath(Path.Combine(FilePaths, Zenvenor.StateEditor.UserControlStateEditor.XMLFileNameState));
            // The state editor is also given the packet file path, built from the packet editor's
            // file name.
            Zenvenor.StateEditor.UserControlStateEditor.XMLFilePathPacket =
                Path.GetFullPath(Path.Combine(FilePaths, Zenvenor.PacketEditor.UserControlPacketEditor.XMLFileNamePacket));
            // Give file(s) path to packets control
            Zenvenor.PacketEditor.UserControlPacketEditor.XMLFilePathPacket =
                Path.GetFullPath(Path.Combine(FilePaths, Zenvenor.PacketEditor.UserControlPacketEditor.XMLFileNamePacket));
        }

        /// <summary>
        /// On close, only the editor on the selected tab saves.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If state editor...
            if (tabControlMainForm.SelectedIndex == 0)
            {
                userControlState.SaveState(sender, e);
            }
            // Else packet editor...
            else if (tabControlMainForm.SelectedIndex == 1)
            {
                userControlPacket.SaveState(sender, e);
            }
        }

        /// <summary>
        /// Both editors save on every switch, whichever tab was left, and get null instead of
        /// closing arguments.
        /// </summary>
        private void tabControlMainForm_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Check states before change tabs (we save only in memory the changes here)
            userControlState.SaveState(sender, null);
            userControlPacket.SaveState(sender, null);
        }
    }
}
