using System;
using System.Windows.Forms;

namespace ImportaNFe
{
    static class Program
    {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, so it comes before Application.Run.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ImportaNFe());
        }
    }
}
