using System.Drawing;
using System.Windows.Forms;

namespace Ralralin.Measure
{
    /// <summary>
    /// Valeurs que DistRefForm lit dans son .resx (absent du dépôt): disposition, textes,
    /// et pour le reste les valeurs par défaut des contrôles.
    /// </summary>
    internal static class DistRefFormDefaults
    {
        public static object Get(string name)
        {
            switch (name)
            {
                case "Label1.Text": return "Reference distance:";
                case "Label1.Location": return new Point(8, 12);
                case "dTextBox.Location": return new Point(144, 10);
                case "dTextBox.TabIndex": return 1;
                case "dTextBox.Text": return "10";
                case "Label2.Text": return "Unit:";
                case "Label2.Location": return new Point(8, 42);
                case "Label2.TabIndex": return 2;
                case "UnitBox.Location": return new Point(144, 40);
                case "UnitBox.TabIndex": return 3;
                case "btn_Ok.Text": return "OK";
                case "btn_Ok.Location": return new Point(56, 74);
                case "btn_Ok.TabIndex": return 4;
                case "btn_Cancel.Text": return "Cancel";
                case "btn_Cancel.Location": return new Point(144, 74);
                case "btn_Cancel.TabIndex": return 5;
                case "$this.Text": return "Reference distance";
                case "$this.ClientSize": return new Size(280, 130);
                case "$this.AutoScaleBaseSize": return new Size(5, 13);
                case "$this.StartPosition": return FormStartPosition.CenterParent;
            }
            string control = name.Substring(0, name.LastIndexOf('.'));
            bool textBox = control == "dTextBox" || control == "UnitBox";
            switch (name.Substring(control.Length + 1))
            {
                case "Anchor": return AnchorStyles.Top | AnchorStyles.Left;
                case "Dock": return DockStyle.None;
                case "Enabled":
                case "Visible":
                case "WordWrap": return true;
                case "AutoSize": return textBox;
                case "AutoScroll":
                case "Multiline": return false;
                case "FlatStyle": return FlatStyle.Standard;
                case "ImageAlign": return ContentAlignment.MiddleCenter;
                case "TextAlign":
                    if (textBox) return HorizontalAlignment.Left;
                    return control.StartsWith("Label") ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter;
                case "ImageIndex": return -1;
                case "TabIndex": return 0;
                case "ImeMode": return ImeMode.NoControl;
                case "RightToLeft": return RightToLeft.No;
                case "MaxLength": return 32767;
                case "PasswordChar": return '\0';
                case "ScrollBars": return ScrollBars.None;
                case "Size": return textBox ? new Size(128, 20) : control.StartsWith("Label") ? new Size(130, 20) : new Size(80, 24);
                case "Location": return Point.Empty;
                case "AutoScrollMargin":
                case "AutoScrollMinSize":
                case "MaximumSize":
                case "MinimumSize": return Size.Empty;
            }
            return null;   // textes d'accessibilité, polices, images, icône: ceux par défaut
        }
    }
}
