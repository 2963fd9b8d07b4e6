/*
 * A small fixed-size dialog that asks for a reference distance and its unit. The unit box starts
 * from the preference default distance unit, and the number box starts at 10. The number box
 * refuses a zero or negative value when it is validated. OK and Cancel close the dialog with the
 * matching result, and the caller then reads the two read-only properties.
 */
using System.Text;

namespace Ralralin.Measure
{
    public class DistRefForm : System.Windows.Forms.Form
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DistRefForm()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so the preference value replaces the unit text
            // loaded from resources.
            UnitBox.Text = Ralralin.Pref.Preferences.Measures.Distance_DefUnit;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(DistRefForm));
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.Label1 = new System.Windows.Forms.Label();
            this.dTextBox = new SAGAControlsLib1.FloatTextBox(this.components);
            this.Label2 = new System.Windows.Forms.Label();
            this.UnitBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.btn_Ok.AccessibleDescription = ((string)((object)resources.GetString("btn_Ok.AccessibleDescription")));
            this.btn_Ok.AccessibleName = ((string)((object)resources.GetString("btn_Ok.AccessibleName")));
            this.btn_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((object)resources.GetObject("btn_Ok.Anchor")));
            this.btn_Ok.BackgroundImage = ((System.Drawing.Image)((object)resources.GetObject("btn_Ok.BackgroundImage")));
            this.btn_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_Ok.Dock = ((System.Windows.Forms.DockStyle)((object)resources.GetObject("btn_Ok.Dock")));
            this.btn_Ok.Enabled = ((bool)((object)resources.GetObject("btn_Ok.Enabled")));
            this.btn_Ok.FlatStyle = ((System.Windows.Forms.FlatStyle)((object)resources.GetObject("btn_Ok.FlatStyle")));
            this.btn_Ok.Font = ((System.Drawing.Font)((object)resources.GetObject("btn_Ok.Font")));
            this.btn_Ok.Image = ((System.Drawing.Image)((object)resources.GetObject("btn_Ok.Image")));
            this.btn_Ok.ImageAlign = ((System.Drawing.ContentAlignment)((object)resources.GetObject("btn_Ok.ImageAlign")));
            this.btn_Ok.ImageIndex = ((int)((object)resources.GetObject("btn_Ok.ImageIndex")));
            this.btn_Ok.ImeMode = ((System.Windows.Forms.ImeMode)((object)resources.GetObject("btn_Ok.ImeMode")));
            this.btn_Ok.Location = ((System.Drawing.Point)((object)resources.GetObject("btn_Ok.Location")));
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.RightToLeft = ((System.Windows.Forms.RightToLeft)((object)resources.GetObject("btn_Ok.RightToLeft")));
            this.btn_Ok.Size = ((System.Drawing.Size)((object)resources.GetObject("btn_Ok.Size")));
            this.btn_Ok.TabIndex = ((int)((object)resources.GetObject("btn_Ok.TabIndex")));
            this.btn_Ok.Text = resources.GetString("btn_Ok.Text");
            this.btn_Ok.TextAlign = ((System.Drawing.ContentAlignment)((object)resources.GetObject("btn_Ok.TextAlign")));
            this.btn_Ok.Visible = ((bool)((object)resources.GetObject("btn_Ok.Visible")));
            this.btn_Cancel.AccessibleDescription = ((string)((object)resources.GetString("btn_Cancel.AccessibleDescription")));
            this.btn_Cancel.AccessibleName = ((string)((object)resources.GetString("btn_Cancel.AccessibleName")));
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((object)resources.GetObject("btn_Cancel.Anchor")));
            this.btn_Cancel.BackgroundImage = ((System.Drawing.Image)((object)resources.GetObject("btn_Cancel.BackgroundImage")));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Dock = ((System.Windows.Forms.DockStyle)((object)resources.GetObject("btn_Cancel.Dock")));
            this.btn_Cancel.Enabled = ((bool)((object)resources.GetObject("btn_Cancel.Enabled")));
            this.btn_Cancel.FlatStyle = ((System.Windows.Forms.FlatStyle)((object)resources.GetObject("btn_Cancel.FlatStyle")));
            this.btn_Cancel.Font = ((System.Drawing.Font)((object)resources.GetObject("btn_Cancel.Font")));
            this.btn_Cancel.Image = ((System.Drawing.Image)((object)resources.GetObject("btn_Cancel.Image")));
            this.btn_Cancel.ImageAlign = ((System.Drawing.ContentAlignment)((object)resources.GetObject("btn_Cancel.ImageAlign")));
            this.btn_Cancel.ImageIndex = ((int)((object)resources.GetObject("btn_Cancel.ImageIndex")));
            this.btn_Cancel.ImeMode = ((System.Windows.Forms.ImeMode)((object)resources.GetObject("btn_Cancel.ImeMode")));
            this.btn_Cancel.Location = ((System.Drawing.Point)((object)resources.GetObject("btn_Cancel.Location")));
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.RightToLeft = ((System.Windows.Forms.RightToLeft)((object)resources.GetObject("btn_Cancel.RightToLeft")));
            this.btn_Cancel.Size = ((System.Drawing.Size)((object)resources.GetObject("btn_Cancel.Size")));
            this.btn_Cancel.TabIndex = ((int)((object)resources.GetObject("btn_Cancel.TabIndex")));
            this.btn_Cancel.Text = resources.GetString("btn_Cancel.Text");
            this.btn_Cancel.TextAlign = ((System.Drawing.ContentAlignment)((object)resources.GetObject("btn_Cancel.TextAlign")));
            this.btn_Cancel.Visible = ((bool)((object)resources.GetObject("btn_Cancel.Visible")));
            this.Label1.AccessibleDescription = ((string)((object)resources.GetString("Label1.AccessibleDescription")));
            this.Label1.AccessibleName = ((string)((object)resources.GetString("Label1.AccessibleName")));
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((object)resources.GetObject("Label1.Anchor")));
            this.Label1.AutoSize = ((bool)((object)resources.GetObject("Label1.AutoSize")));
            this.Label1.Dock = ((System.Windows.Forms.DockStyle)((object)resources.GetObject("Label1.Dock")));
            this.Label1.Enabled = ((bool)((object)resources.GetObject("Label1.Enabled")));
            this.Label1.Font = ((System.Drawing.Font)((object)resources.GetObject("Label1.Font")));
            this.Label1.Image = ((System.Drawing.Image)((object)resources.GetObject("Label1.Image")));
            this.Label1.ImageAlign = ((System.Drawing.ContentAlignment)((object)resources.GetObject("Label1.ImageAlign")));
            this.Label1.ImageIndex = ((int)((object)resources.GetObject("Label1.ImageIndex")));
            this.Label1.ImeMode = ((System.Windows.Forms.ImeMode)((object)resources.GetObject("Label1.ImeMode")));
            this.Label1.Location = ((System.Drawing.Point)((object)resources.GetObject("Label1.Location")));
            this.Label1.Name = "Label1";
            this.Label1.RightToLeft = ((System.Windows.Forms.RightToLeft)((object)resources.GetObject("Label1.RightToLeft")));
            this.Label1.Size = ((System.Drawing.Size)((object)resources.GetObject("Label1.Size")));
            this.Label1.TabIndex = ((int)((object)resources.GetObject("Label1.TabIndex")));
            this.Label1.Text = resources.GetString("Label1.Text");
            this.Label1.TextAlign = ((System.Drawing.ContentAlignment)((object)resources.GetObject("Label1.TextAlign")));
            this.Label1.Visible = ((bool)((object)resources.GetObject("Label1.Visible")));
            this.dTextBox.AccessibleDescription = ((string)((object)resources.GetString("dTextBox.AccessibleDescription")));
            this.dTextBox.AccessibleName = ((string)((object)resources.GetString("dTextBox.AccessibleName")));
            this.dTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((object)resources.GetObject("dTextBox.Anchor")));
            this.dTextBox.AutoSize = ((bool)((object)resources.GetObject("dTextBox.AutoSize")));
            this.dTextBox.BackgroundImage = ((System.Drawing.Image)((object)resources.GetObject("dTextBox.BackgroundImage")));
            this.dTextBox.Dock = ((System.Windows.Forms.DockStyle)((object)resources.GetObject("dTextBox.Dock")));
            this.dTextBox.Enabled = ((bool)((object)resources.GetObject("dTextBox.Enabled")));
            this.dTextBox.Font = ((System.Drawing.Font)((object)resources.GetObject("dTextBox.Font")));
            this.dTextBox.ImeMode = ((System.Windows.Forms.ImeMode)((object)resources.GetObject("dTextBox.ImeMode")));
            this.dTextBox.Location = ((System.Drawing.Point)((object)resources.GetObject("dTextBox.Location")));
            this.dTextBox.MaxLength = ((int)((object)resources.GetObject("dTextBox.MaxLength")));
            this.dTextBox.Multiline = ((bool)((object)resources.GetObject("dTextBox.Multiline")));
            this.dTextBox.Name = "dTextBox";
            this.dTextBox.PasswordChar = ((char)((object)resources.GetObject("dTextBox.PasswordChar")));
            this.dTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)((object)resources.GetObject("dTextBox.RightToLeft")));
            this.dTextBox.ScrollBars = ((System.Windows.Forms.ScrollBars)((object)resources.GetObject("dTextBox.ScrollBars")));
            this.dTextBox.Size = ((System.Drawing.Size)((object)resources.GetObject("dTextBox.Size")));
            this.dTextBox.TabIndex = ((int)((object)resources.GetObject("dTextBox.TabIndex")));
            this.dTextBox.Text = resources.GetString("dTextBox.Text");
            this.dTextBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)((object)resources.GetObject("dTextBox.TextAlign")));
            this.dTextBox.Value = 10;
            this.dTextBox.Visible = ((bool)((object)resources.GetObject("dTextBox.Visible")));
            this.dTextBox.WordWrap = ((bool)((object)resources.GetObject("dTextBox.WordWrap")));
            this.dTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.dTextBox_Validating);
            this.Label2.AccessibleDescription = ((string)((object)resources.GetString("Label2.AccessibleDescription")));
            this.Label2.AccessibleName = ((string)((object)resources.GetString("Label2.AccessibleName")));
            this.Label2.Anchor = ((System.Windows.Forms.AnchorStyles)((object)resources.GetObject("Label2.Anchor")));
            this.Label2.AutoSize = ((bool)((object)resources.GetObject("Label2.AutoSize")));
            this.Label2.Dock = ((System.Windows.Forms.DockStyle)((object)resources.GetObject("Label2.Dock")));
            this.Label2.Enabled = ((bool)((object)resources.GetObject("Label2.Enabled")));
            this.Label2.Font = ((System.Drawing.Font)((object)resources.GetObject("Label2.Font")));
            this.Label2.Image = ((System.Drawing.Image)((object)resources.GetObject("Label2.Image")));
            this.Label2.ImageAlign = ((System.Drawing.ContentAlignment)((object)resources.GetObject("Label2.ImageAlign")));
            this.Label2.ImageIndex = ((int)((object)resources.GetObject("Label2.ImageIndex")));
            this.Label2.ImeMode = ((System.Windows.Forms.ImeMode)((object)resources.GetObject("Label2.ImeMode")));
            this.Label2.Location = ((System.Drawing.Point)((object)resources.GetObject("Label2.Location")));
            this.Label2.Name = "Label2";
            this.Label2.RightToLeft = ((System.Windows.Forms.RightToLeft)((object)resources.GetObject("Label2.RightToLeft")));
            this.Label2.Size = ((System.Drawing.Size)((object)resources.GetObject("Label2.Size")));
            this.Label2.TabIndex = ((int)((object)resources.GetObject("Label2.TabIndex")));
            this.Label2.Text = resources.GetString("Label2.Text");
            this.Label2.TextAlign = ((System.Drawing.ContentAlignment)((object)resources.GetObject("Label2.TextAlign")));
            this.Label2.Visible = ((bool)((object)resources.GetObject("Label2.Visible")));
            this.UnitBox.AccessibleDescription = ((string)((object)resources.GetString("UnitBox.AccessibleDescription")));
            this.UnitBox.AccessibleName = ((string)((object)resources.GetString("UnitBox.AccessibleName")));
            this.UnitBox.Anchor = ((System.Windows.Forms.AnchorStyles)((object)resources.GetObject("UnitBox.Anchor")));
            this.UnitBox.AutoSize = ((bool)((object)resources.GetObject("UnitBox.AutoSize")));
            this.UnitBox.BackgroundImage = ((System.Drawing.Image)((object)resources.GetObject("UnitBox.BackgroundImage")));
            this.UnitBox.Dock = ((System.Windows.Forms.DockStyle)((object)resources.GetObject("UnitBox.Dock")));
            this.UnitBox.Enabled = ((bool)((object)resources.GetObject("UnitBox.Enabled")));
            this.UnitBox.Font = ((System.Drawing.Font)((object)resources.GetObject("UnitBox.Font")));
            this.UnitBox.ImeMode = ((System.Windows.Forms.ImeMode)((object)resources.GetObject("UnitBox.ImeMode")));
            this.UnitBox.Location = ((System.Drawing.Point)((object)resources.GetObject("UnitBox.Location")));
            this.UnitBox.MaxLength = ((int)((object)resources.GetObject("UnitBox.MaxLength")));
            this.UnitBox.Multiline = ((bool)((object)resources.GetObject("UnitBox.Multiline")));
            this.UnitBox.Name = "UnitBox";
            this.UnitBox.PasswordChar = ((char)((object)resources.GetObject("UnitBox.PasswordChar")));
            this.UnitBox.RightToLeft = ((System.Windows.Forms.RightToLeft)((object)resources.GetObject("UnitBox.RightToLeft")));
            this.UnitBox.ScrollBars = ((System.Windows.Forms.ScrollBars)((object)resources.GetObject("UnitBox.ScrollBars")));
            this.UnitBox.Size = ((System.Drawing.Size)((object)resources.GetObject("UnitBox.Size")));
            this.UnitBox.TabIndex = ((int)((object)resources.GetObject("UnitBox.TabIndex")));
            this.UnitBox.Text = resources.GetString("UnitBox.Text");
            this.UnitBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)((object)resources.GetObject("UnitBox.TextAlign")));
            this.UnitBox.Visible = ((bool)((object)resources.GetObject("UnitBox.Visible")));
            this.UnitBox.WordWrap = ((bool)((object)resources.GetObject("UnitBox.WordWrap")));
            this.AcceptButton = this.btn_Ok;
            this.AccessibleDescription = ((string)((object)resources.GetString("$this.AccessibleDescription")));
            this.AccessibleName = ((string)((object)resources.GetString("$this.AccessibleName")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)((object)resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)((object)resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)((object)resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)((object)resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)((object)resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = ((System.Drawing.Size)((object)resources.GetObject("$this.ClientSize")));
            this.ControlBox = false;
            this.Controls.Add(this.UnitBox);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.dTextBox);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Ok);
            this.Enabled = ((bool)((object)resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)((object)resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)((object)resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)((object)resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)((object)resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)((object)resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)((object)resources.GetObject("$this.MinimumSize")));
            this.Name = "frm_RefVal";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)((object)resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)((object)resources.GetObject("$this.StartPosition")));
            this.Text = ((string)((object)resources.GetString("$this.Text")));
            this.ResumeLayout(false);
        }
        public double DistanceRef
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // This returns the box's current number without re-checking that it is positive.
                return dTextBox.Value;
            }
        }

        public string UnitRef
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return UnitBox.Text;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void dTextBox_Validating(object a, System.ComponentModel.CancelEventArgs b)
        {
            // Setting Cancel keeps focus in the box, so a value such as 0 or -3 shows the message
            // and must be corrected before focus moves on.
            if (dTextBox.Value <= 0)
            {
                Utilities.ShowMessage(null, "Value must be a positive number!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                b.Cancel = true;
            }
        }
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label Label1;
        private SAGAControlsLib1.FloatTextBox dTextBox;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.TextBox UnitBox;

        /// <summary>
        /// This holds the components, such as the number box, that Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
