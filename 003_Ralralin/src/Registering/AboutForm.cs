namespace Ralralin.Registering
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Management;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Rights that the licence grants (AboutForm.IsVisible(right)).
    /// </summary>
    public static class Rights
    {
        /// <summary>
        /// Right ids passed to AboutForm.IsVisible(int).
        /// </summary>
        public const int PlaySequences = 1;
        public const int SaveImages = 2;
    }

    /// <summary>
    /// The About box and the licence gate.
    /// The algorithm that matches a key code with a hard key id is not part of this source: no key code
    /// is accepted, so the program runs unlicensed with the limits its code sets.
    /// </summary>
    public class AboutForm : Form
    {
        /// <summary>
        /// Dispose resets this to null so that another About box can be opened later.
        /// </summary>
        public static AboutForm theAboutForm = null;

        PictureBox logo_PictureBox;
        Label productNameVersion_Label;
        Label copyright_Label;
        Label licence_Label;
        Button ok_Button;

        public AboutForm()
        {
            InitializeComponent();
            productNameVersion_Label.Text = Utilities.ProductNameVersionCpu;
            copyright_Label.Text = Utilities.GetCopyright();
            // IsVisible() always returns false, so this label always reads "Unregistered version".
            licence_Label.Text = IsVisible() ? "Registered version" : "Unregistered version";
        }

        /// <summary>
        /// Code of the software, sent with a registration request.
        /// </summary>
        public static string SoftwareCode
        {
            get { return Utilities.GetProductName() + " " + Utilities.GetProductMainVersion(); }
        }

        /// <summary>
        /// True when the program is licensed. No key code is accepted (see IsKeyCodeMatchKeyId).
        /// </summary>
        public static bool IsVisible()
        {
            return false;
        }

        /// <summary>
        /// DialogResult.OK when the licence grants the right; otherwise tells the user and returns DialogResult.Cancel.
        /// </summary>
        public static DialogResult IsVisible(int right)
        {
            if (IsVisible())
                return DialogResult.OK;
            // Program.startup is the main form set in OnCreateMainForm. "as Form" yields null when
            // it is not a Form, and the box then has no owner.
            MessageBox.Show(Program.startup as Form, "This function is available in the registered version only.",
                Utilities.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Hard key id of a disk: a digest of its serial number and model.
        /// </summary>
        public static byte[] MakeHardKeyId(string serialNumber, string model)
        {
            // Both parts are trimmed, so surrounding whitespace in WMI values does not change the
            // id. The "|" separator keeps ("AB","C") and ("A","BC") apart. A null argument throws.
            using (MD5 md5 = MD5.Create())
                return md5.ComputeHash(Encoding.UTF8.GetBytes(serialNumber.Trim() + "|" + model.Trim()));
        }

        /// <summary>
        /// The first line of the key file that matches the hard key id, or null.
        /// </summary>
        public static string IsMatchingCodeInFile(string fileName, byte[] hardKeyId)
        {
            if (!File.Exists(fileName))
                return null;
            // Each line is trimmed before matching, the trimmed line is returned, and the first
            // match wins.
            string id = Utilities.ConvertBytesToSring(hardKeyId);
            foreach (string line in File.ReadAllLines(fileName))
            {
                if (IsKeyCodeMatchKeyId(line.Trim(), id))
                    return line.Trim();
            }
            return null;
        }

        /// <summary>
        /// Whether a key code unlocks the hard key id. The key algorithm is not in this source: no code matches.
        /// </summary>
        public static bool IsKeyCodeMatchKeyId(string keyCode, string hardKeyId)
        {
            return false;
        }

        /// <summary>
        /// Name ("C:") of the first logical drive on a Win32_DiskDrive.
        /// </summary>
        public static string GetFirstLogicalDriveOf(ManagementObject diskDrive)
        {
            // Returns the logical disk of the first partition that has one. The result is null
            // when no partition maps to a logical disk.
            foreach (ManagementObject partition in diskDrive.GetRelated("Win32_DiskPartition"))
            {
                foreach (ManagementObject logicalDisk in partition.GetRelated("Win32_LogicalDisk"))
                    return logicalDisk["Name"].ToString();
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            // Detaching from the owner first keeps the disposed form out of the owner's
            // OwnedForms.
            if (Owner != null)
                Owner.RemoveOwnedForm(this);
            theAboutForm = null;
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            logo_PictureBox = new PictureBox();
            productNameVersion_Label = new Label();
            copyright_Label = new Label();
            licence_Label = new Label();
            ok_Button = new Button();
            ((System.ComponentModel.ISupportInitialize)(logo_PictureBox)).BeginInit();
            SuspendLayout();

            logo_PictureBox.Image = global::Ralralin.Properties.Resources.Logo_RalralinCompact;
            logo_PictureBox.Location = new Point(12, 12);
            logo_PictureBox.Size = new Size(128, 128);
            logo_PictureBox.SizeMode = PictureBoxSizeMode.Zoom;

            productNameVersion_Label.AutoSize = true;
            productNameVersion_Label.Location = new Point(156, 24);
            copyright_Label.AutoSize = true;
            copyright_Label.Location = new Point(156, 54);
            licence_Label.AutoSize = true;
            licence_Label.Location = new Point(156, 84);

            ok_Button.Text = "OK";
            ok_Button.Location = new Point(330, 120);
            ok_Button.Size = new Size(75, 23);
            ok_Button.Click += (sender, e) => Close();

            AcceptButton = ok_Button;
            CancelButton = ok_Button;
            ClientSize = new Size(420, 156);
            Controls.Add(logo_PictureBox);
            Controls.Add(productNameVersion_Label);
            Controls.Add(copyright_Label);
            Controls.Add(licence_Label);
            Controls.Add(ok_Button);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About " + Utilities.GetProductName();
            ((System.ComponentModel.ISupportInitialize)(logo_PictureBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
