using System;
using System.Windows.Forms;

namespace Zenvenor.Editor
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée de l'éditeur serveur
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles must be enabled before the first form is created to apply to its
            // controls.
            Application.EnableVisualStyles();
            Application.Run(new FormMain());
        }
    }
}
