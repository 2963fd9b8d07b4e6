using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Ralralin
{
    /// <summary>
    /// Fenêtre attachée à un document: elle suit le document qu'on lui donne (RegisterDoc)
    /// et appartient à la fenêtre principale qui porte ce document.
    /// </summary>
    public class DocDependantForm : Form
    {
        /// <summary>Document affiché par la fenêtre.</summary>
        protected CDocument thisDoc;

        /// <summary>Fenêtre principale (celle du document une fois le document enregistré).</summary>
        protected ICameraMixForm mainForm;

        /// <summary>Vrai tant que la fenêtre se construit (jusqu'à son premier affichage).</summary>
        protected bool enterDialog = true;

        protected ToolTip toolTip1;

        private IContainer baseComponents = new Container();

        public DocDependantForm()
        {
            mainForm = Program.startup;
            toolTip1 = new ToolTip(baseComponents);
        }

        /// <summary>
        /// Attache la fenêtre au document et à la fenêtre qui porte ce document.
        /// </summary>
        public virtual void RegisterDoc(CDocument aDoc)
        {
            thisDoc = aDoc;
            if (aDoc.GetItsDocForm() != null)
                mainForm = aDoc.GetItsDocForm();
            Owner = mainForm as Form;
        }

        /// <summary>
        /// Appelé à la fermeture de la fenêtre, pour se détacher du document.
        /// </summary>
        public virtual void DoOnClosing()
        {
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            enterDialog = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                baseComponents.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Fenêtre attachée à un document avec une barre d'outils Enregistrer / Aperçu / Imprimer;
    /// elle imprime son contenu à l'échelle de la page.
    /// </summary>
    public class DocDependantTBForm : DocDependantForm, IPrintableContents
    {
        protected ToolStripContainer toolStripContainer1;
        protected ToolStrip toolStrip1;
        protected ToolStripButton saveToolStripButton;
        protected ToolStripButton previewToolStripButton;
        protected ToolStripButton printToolStripButton;

        public DocDependantTBForm()
        {
            toolStripContainer1 = new ToolStripContainer();
            toolStrip1 = new ToolStrip();
            saveToolStripButton = new ToolStripButton("Save", null, (s, e) => mainForm.Save(false));
            previewToolStripButton = new ToolStripButton("Preview", null, (s, e) => DoPreview());
            printToolStripButton = new ToolStripButton("Print", null, (s, e) => DoSendTo());

            toolStripContainer1.SuspendLayout();
            toolStrip1.SuspendLayout();
            toolStrip1.Items.AddRange(new ToolStripItem[] { saveToolStripButton, previewToolStripButton, printToolStripButton });
            toolStrip1.Location = new Point(0, 0);
            toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip1);
            toolStripContainer1.Dock = DockStyle.Fill;
            Controls.Add(toolStripContainer1);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
        }

        /// <summary>Les barres du haut se suivent de gauche à droite (Mono les pose toutes en x = 0).</summary>
        protected override void OnLoad(EventArgs e)
        {
            Utilities.PlaceToolStripsSideBySide(toolStripContainer1.TopToolStripPanel);
            base.OnLoad(e);
        }

        /// <summary>
        /// Mono range les barres d'outils du panneau du haut en lignes à l'affichage sans agrandir le panneau:
        /// il prend la hauteur de ses lignes, sans quoi les barres des lignes suivantes sont cachées (même s'il l'a
        /// à l'affichage, sa hauteur automatique revient ensuite à une ligne).
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ToolStripPanel panel = toolStripContainer1.TopToolStripPanel;
            ToolStripPanelRow[] rows = panel.Rows;
            if (rows.Length > 1)
            {
                panel.AutoSize = false;
                panel.Height = rows[rows.Length - 1].Bounds.Bottom;
            }
        }

        /// <summary>Aperçu avant impression du contenu de la fenêtre.</summary>
        protected virtual void DoPreview()
        {
            mainForm.DoPreview(this);
        }

        /// <summary>Impression du contenu de la fenêtre.</summary>
        protected virtual void DoSendTo()
        {
            mainForm.DoPrint(this);
        }

        /// <summary>Le contenu se dessine à l'échelle de la page: pas de mise à l'échelle.</summary>
        public virtual int GetWidth()
        {
            return 0;
        }

        public virtual int GetHeight()
        {
            return 0;
        }

        public virtual int GetNbPages()
        {
            return 1;
        }

        public virtual void PrintContents(PrintPageEventArgs e, int contentWidth, int contentHeight)
        {
        }

        /// <summary>
        /// ^Z, ^Y et ^S (Annuler, Refaire, Enregistrer) sont traités par la fenêtre principale.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)26 || e.KeyChar == (char)25 || e.KeyChar == (char)19)
                mainForm.DoOnKeyPress(e);
            base.OnKeyPress(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            DoOnClosing();
            base.OnFormClosed(e);
        }
    }
}
