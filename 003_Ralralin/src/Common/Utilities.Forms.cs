using System.Drawing;
using System.Windows.Forms;

namespace Ralralin
{
    public partial class Utilities
    {
        /// <summary>Police standard des fenêtres.</summary>
        public static readonly Font stdFont = SystemFonts.DefaultFont;

        /// <summary>Code du texte affiché quand aucun compresseur n'est choisi.</summary>
        public const string GUINoCompressor = "noCompressor";

        // Préférences de compression (XML)
        public const string GenICamRTCompressorXmlElt = "GenICamRTCompressor";
        public const string AttributeCompressorName = "compressorName";
        public const string AttributeCompressorQuality = "compressorQuality";

        /// <summary>Titre des boîtes de message.</summary>
        public static string MessageBoxTitle
        {
            // Message boxes use the product name as their title.
            get { return GetProductName(); }
        }

        /// <summary>Icône de l'application (celle de l'exécutable).</summary>
        public static Icon GetApplicationIcon()
        {
            // The icon is taken from the running executable file itself.
            return Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>Les barres d'un panneau se suivent de gauche à droite (Mono les pose toutes en x = 0).</summary>
        public static void PlaceToolStripsSideBySide(ToolStripPanel panel)
        {
            // Strips go in Controls order on row 0. Each starts where the previous strip's
            // preferred width ends, so widths of 80 and 120 give x = 0 and 80.
            int x = 0;
            foreach (Control strip in panel.Controls)
            {
                strip.Location = new Point(x, 0);
                x += strip.PreferredSize.Width;
            }
        }
    }
}
