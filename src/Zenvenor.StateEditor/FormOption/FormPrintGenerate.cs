/*
 * Modal dialog that shows the generated text in a rich text box filling the form, and Texte reads
 * and writes that box's text directly.
 */
using System;
using System.Windows.Forms;

namespace Zenvenor.StateEditor.FormOption
{
    public partial class FormPrintGenerate : Form
    {
        public FormPrintGenerate()
        {
            InitializeComponent();
        }

        public String Texte
        {
            get
            {
                return this.richTextBoxResult.Text;

            }
            set
            {
                this.richTextBoxResult.Text = value;
            }
        }
    }
}
