/*
 * Links a license key code to a removable drive. The constructor fills the combo box with
 * removable drives and selects the first one, which raises the selection handler, and LoadDriveKey
 * then shows that drive's hard key id and any key code already stored on it. The send button mails
 * the hard key id, machine details and the user's message from the address typed in. The save
 * button checks the key code against the hard key id and appends it to a key file in one folder
 * and on the selected drive.
 */
namespace Ralralin.Registering
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Management;
    using System.Net.Mail;
    using System.Net;
    using System.Text;
    using System.Windows.Forms;

    public class RegisterForm : Form
    {
        /// <summary>
        /// Nothing in this class assigns this field, but Dispose resets it to null.
        /// </summary>
        public static RegisterForm theRegisterForm = null;

        PictureBox SoftwareLogoPictureBox;
        Button registerButton;
        Label registerLabel;
        TextBox keyCodeTextBox;
        Label lbCopyrights;
        IContainer components;
        Button sendButton;
        Button saveButton;
        ToolTip toolTip;
        Label label3;
        TextBox emailTextBox;
        Label label4;
        GroupBox textBox4;
        RichTextBox messageRichTextBox;
        TextBox hardKeyIdTextBox;
        Label label1;
        ComboBox comboBox1;
        Label label2;
        /// <summary>
        /// Each entry sits at the same index as its combo box item, because the items are added
        /// from this list in order. Both handlers rely on that to map SelectedIndex back to a drive
        /// path.
        /// </summary>
        List<string> _removable;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RegisterForm()
        {
            // The list has to be filled before SelectedIndex is set below, because the selection
            // handler indexes into it at once.
            _removable = Utilities.GetRemovableDrives();
            InitializeComponent();
            if ((_removable.Count > 0))
            {
                comboBox1.Items.AddRange(_removable.ToArray());
                // Changing the index from -1 to 0 raises ComboBox1_SelectedIndexChanged, so the
                // first drive is loaded when the form opens. With no removable drives the index
                // stays -1 and nothing is loaded.
                comboBox1.SelectedIndex = 0;
            }

            label1.Text = Utilities.ProductNameVersionCpu;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadDriveKey(string from)
        {
            try
            {
                // The query text comes from MRfwC2f9ni(55630). The two properties read from each
                // result are passed to MakeHardKeyId. Any exception in the scan ends it silently
                // through the empty catch.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(55630)));
                foreach (ManagementObject item in searcher.Get())
                {
                    string SerialNumber = (item[OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(55794)]).ToString();
                    string Model = (item[OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(55808)]).ToString();
                    string LogicalDrive = AboutForm.GetFirstLogicalDriveOf(item);
                    // Only the first character is compared. For example, "E:\" and "E:" match on
                    // 'E'. An empty drive string throws here, and the catch ends the scan.
                    if ((LogicalDrive[0] == from[0]))
                    {
                        byte[] HardKeyId = AboutForm.MakeHardKeyId(SerialNumber, Model);
                        hardKeyIdTextBox.Text = Utilities.ConvertBytesToSring(HardKeyId);
                        // The key file path is the drive, a separator, the product name and a
                        // suffix. A null result means no line in that file matched the id, so the
                        // fallback text is shown.
                        string KeyCodeFromFile = AboutForm.IsMatchingCodeInFile((LogicalDrive + System.IO.Path.DirectorySeparatorChar + Utilities.GetProductName() + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(55774)), HardKeyId);
                        if ((KeyCodeFromFile != null))
                        {
                            keyCodeTextBox.Text = KeyCodeFromFile;
                        }
                        else
                        {
                            keyCodeTextBox.Text = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(55962);
                        }
                    }

                }
            }
            catch
            {
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // An Owner must be set before the form is disposed, because this call runs on it
            // unconditionally.
            Owner.RemoveOwnedForm(this);
            theRegisterForm = null;
            if ((disposing & (components != null)))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Several controls use resource keys unlike their field names, and each Name matches its
        /// key. Resource edits must use the key passed to ApplyResources.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(RegisterForm));
            this.SoftwareLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.registerButton = new System.Windows.Forms.Button();
            this.registerLabel = new System.Windows.Forms.Label();
            this.keyCodeTextBox = new System.Windows.Forms.TextBox();
            this.lbCopyrights = new System.Windows.Forms.Label();
            this.sendButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.emailTextBox = new System.Windows.Forms.TextBox();
            this.messageRichTextBox = new System.Windows.Forms.RichTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.GroupBox();
            this.hardKeyIdTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.SoftwareLogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // SoftwareLogoPictureBox
            // 
            resources.ApplyResources(this.SoftwareLogoPictureBox, "SoftwareLogoPictureBox");
            this.SoftwareLogoPictureBox.Name = "SoftwareLogoPictureBox";
            this.SoftwareLogoPictureBox.TabStop = false;
            // 
            // registerButton
            // 
            resources.ApplyResources(this.registerButton, "registerButton");
            this.registerButton.Name = "registerButton";
            this.toolTip.SetToolTip(this.registerButton, resources.GetString("registerButton.ToolTip"));
            this.registerButton.Click += new System.EventHandler(this.Register_Cancel_Click);
            // 
            // registerLabel
            // 
            resources.ApplyResources(this.registerLabel, "registerLabel");
            this.registerLabel.Name = "registerLabel";
            // 
            // keyCodeTextBox
            // 
            resources.ApplyResources(this.keyCodeTextBox, "TKXUh4CaJi");
            this.keyCodeTextBox.Name = "TKXUh4CaJi";
            this.toolTip.SetToolTip(this.keyCodeTextBox, resources.GetString("TKXUh4CaJi.ToolTip"));
            // 
            // lbCopyrights
            // 
            resources.ApplyResources(this.lbCopyrights, "lbCopyrights");
            this.lbCopyrights.Name = "lbCopyrights";
            // 
            // sendButton
            // 
            resources.ApplyResources(this.sendButton, "PzdUOLjkXk");
            this.sendButton.Name = "PzdUOLjkXk";
            this.toolTip.SetToolTip(this.sendButton, resources.GetString("PzdUOLjkXk.ToolTip"));
            this.sendButton.Click += new System.EventHandler(this.Button1_Click);
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "ReBUlIAKFn");
            this.saveButton.Name = "ReBUlIAKFn";
            this.toolTip.SetToolTip(this.saveButton, resources.GetString("ReBUlIAKFn.ToolTip"));
            this.saveButton.Click += new System.EventHandler(this.Button2_Click);
            // 
            // emailTextBox
            // 
            resources.ApplyResources(this.emailTextBox, "eCpUPbDMQv");
            this.emailTextBox.Name = "eCpUPbDMQv";
            this.toolTip.SetToolTip(this.emailTextBox, resources.GetString("eCpUPbDMQv.ToolTip"));
            // 
            // messageRichTextBox
            // 
            resources.ApplyResources(this.messageRichTextBox, "XONUvNX0Fa");
            this.messageRichTextBox.Name = "XONUvNX0Fa";
            this.toolTip.SetToolTip(this.messageRichTextBox, resources.GetString("XONUvNX0Fa.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "iy0Uz3Z9Jp");
            this.label3.Name = "iy0Uz3Z9Jp";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "JmRUKKSf1N");
            this.label4.Name = "JmRUKKSf1N";
            // 
            // textBox4
            // 
            resources.ApplyResources(this.textBox4, "textBox4");
            this.textBox4.Name = "textBox4";
            this.textBox4.TabStop = false;
            // 
            // hardKeyIdTextBox
            // 
            resources.ApplyResources(this.hardKeyIdTextBox, "with_1");
            this.hardKeyIdTextBox.Name = "with_1";
            this.hardKeyIdTextBox.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.ComboBox1_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // RegisterForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.hardKeyIdTextBox);
            this.Controls.Add(this.emailTextBox);
            this.Controls.Add(this.keyCodeTextBox);
            this.Controls.Add(this.messageRichTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.lbCopyrights);
            this.Controls.Add(this.registerLabel);
            this.Controls.Add(this.registerButton);
            this.Controls.Add(this.SoftwareLogoPictureBox);
            this.Controls.Add(this.textBox4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegisterForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.SoftwareLogoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Register_Cancel_Click(object sender, EventArgs e)
        {
            // The button wired to this handler only closes the form.
            Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button1_Click(object sender, EventArgs e)
        {
            string emailContact = @"registration@support.example";
            string appPasswordOfEmailContact = @"APP_PASSWORD_PLACEHOLDER";
            // The typed address is parsed here, outside the try, so the catch below only handles
            // sending failures.
            MailAddress from = new MailAddress(emailTextBox.Text.Trim());
            MailAddress to = new MailAddress(emailContact);
            MailMessage mms = new MailMessage(from, to);
            mms.Subject = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56680) + AboutForm.SoftwareCode;
            mms.BodyEncoding = Encoding.UTF8;
            // The body is built in this order: machine name, OS release and version, a Windows 10
            // marker, bitness, processor count, user name, hard key id, then the user's message.
            mms.Body += string.Format(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56716), Environment.MachineName, Utilities.OsRelease.ToString() + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56782) + Utilities.OsVersion?.ToString(), Utilities.IsWindows10() ? OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56788) : "", Environment.Is64BitOperatingSystem ? OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56826) : OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56816));
            mms.Body += string.Format(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56836), Environment.ProcessorCount);
            mms.Body += string.Format(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56874), Environment.UserName);
            mms.Body += hardKeyIdTextBox.Text;
            mms.Body += OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56900) + messageRichTextBox.Text;
            try
            {
                // Send runs on the UI thread and can block for up to the 10000 ms timeout. Any
                // failure is shown as the exception message.
                SmtpClient smtpClient = new SmtpClient(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56940));
                smtpClient.Port = 587;
                smtpClient.EnableSsl = true;
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = new NetworkCredential(emailContact, appPasswordOfEmailContact);
                smtpClient.Timeout = 10000;
                smtpClient.Send(mms);
                Utilities.ShowMessage(this, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56968), OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57000), from.Address, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button2_Click(object sender, EventArgs e)
        {
            // Nothing is written unless the key code matches the hard key id currently displayed.
            if (AboutForm.IsKeyCodeMatchKeyId(keyCodeTextBox.Text, hardKeyIdTextBox.Text))
            {
                string executableFolder = v6yElRkj2pYap79Eyr.nHDF0dsQ2B8mIJ8Api.ucmAsrFK4O();
                string keyFileName = Utilities.GetProductName() + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(55774);
                // The first copy goes to the folder returned by ucmAsrFK4O. savedCount starts at 1
                // or 0 depending on whether this append succeeded.
                int savedCount = my_appendLine(keyCodeTextBox.Text, executableFolder + System.IO.Path.DirectorySeparatorChar + keyFileName, true) ? 1 : 0;
                if (comboBox1.SelectedIndex >= 0)
                {
                    // Substring(0, 3) keeps the drive root, for example "E:\" from "E:\...". The
                    // entry must be at least three characters long.
                    string removableFile = _removable[comboBox1.SelectedIndex].Substring(0, 3) + Utilities.GetProductName() + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(55774);
                    if (my_appendLine(keyCodeTextBox.Text, removableFile, false))
                    {
                        savedCount = savedCount + 1;
                    }
                }

                // Success is reported if either copy was written. If both fail, only the error
                // messages from my_appendLine appear.
                if ((savedCount > 0))
                {
                    Utilities.ShowMessage(this, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57040), OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57058), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

            }
            else
            {
                Utilities.ShowMessage(this, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(55914), OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57088), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool my_appendLine(string appendLine, string filePathName, bool showMessageIfCantAppend)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(filePathName, true))
                {
                    writer.WriteLine(appendLine);
                    writer.Close();
                }

                return true;
            }
            catch
            {
                Utilities.ShowMessage(this, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57040), OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(57088), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex maps directly into _removable because both hold the same items in the
            // same order.
            LoadDriveKey(_removable[comboBox1.SelectedIndex]);
        }
    }
}
