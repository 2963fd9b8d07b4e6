// Stands in for Microsoft.WindowsAPICodePack.Dialogs (Windows API Code Pack): the Vista shell file dialogs,
// COM objects that Mono does not have. The same class names with the members CameraMix calls, showing
// WinForms' own OpenFileDialog, SaveFileDialog and FolderBrowserDialog. The extra controls of a dialog
// (labels, text boxes) are asked in a small box once the file is chosen, before FileOk.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs.Controls;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
	public enum CommonFileDialogResult
	{
		None,
		Ok,
		Cancel
	}

	/// <summary>a file type: "Pictures", "*.png;*.jpg" (also ".png", "png", separated by ';' or ',')</summary>
	public class CommonFileDialogFilter
	{
		readonly string displayName;
		readonly Collection<string> extensions = new Collection<string>();

		public CommonFileDialogFilter(string displayName, string extensionList)
		{
			this.displayName = displayName;
			foreach (string extension in extensionList.Split(';', ','))
			{
				string bare = extension.Trim().TrimStart('*').TrimStart('.');
				if (bare.Length > 0)
					extensions.Add(bare);
			}
		}

		/// <summary>the extensions without dot</summary>
		public Collection<string> Extensions
		{
			get { return extensions; }
		}

		internal string WinFormsFilter
		{
			get
			{
				string patterns = string.Join(";", new List<string>(extensions).ConvertAll(e => "*." + e));
				return displayName + " (" + patterns + ")|" + patterns;
			}
		}
	}

	/// <summary>a control added to a file dialog</summary>
	public abstract class CommonFileDialogControl
	{
		public string Text { get; set; }
	}

	/// <summary>what the open and save dialogs share</summary>
	public abstract class CommonFileDialog : IDisposable
	{
		readonly Collection<CommonFileDialogFilter> filters = new Collection<CommonFileDialogFilter>();
		readonly Collection<CommonFileDialogControl> controls = new Collection<CommonFileDialogControl>();

		/// <summary>raised when a file is chosen; Cancel shows the dialog again</summary>
		public event CancelEventHandler FileOk;

		public string Title { get; set; }
		public string InitialDirectory { get; set; }
		public string DefaultFileName { get; set; }
		public bool RestoreDirectory { get; set; }
		public string FileName { get; protected set; }

		public Collection<CommonFileDialogFilter> Filters
		{
			get { return filters; }
		}

		public Collection<CommonFileDialogControl> Controls
		{
			get { return controls; }
		}

		/// <summary>1-based index of the file type chosen</summary>
		public int SelectedFileTypeIndex { get; private set; }

		public CommonFileDialogResult ShowDialog()
		{
			return ShowDialog(IntPtr.Zero);
		}

		public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
		{
			IWin32Window owner = Control.FromHandle(ownerWindowHandle);
			while (true)
			{
				if (!Ask(owner) || (controls.Count > 0 && !AskControls(owner)))
					return CommonFileDialogResult.Cancel;
				CancelEventArgs e = new CancelEventArgs();
				if (FileOk != null)
					FileOk(this, e);
				if (!e.Cancel)
					return CommonFileDialogResult.Ok;
			}
		}

		/// <summary>shows the WinForms dialog; false if cancelled</summary>
		protected abstract bool Ask(IWin32Window owner);

		/// <summary>shows a WinForms file dialog set up from this one and keeps its answer</summary>
		protected bool Ask(FileDialog dialog, IWin32Window owner)
		{
			dialog.Title = Title;
			dialog.InitialDirectory = InitialDirectory;
			dialog.FileName = DefaultFileName;
			dialog.RestoreDirectory = RestoreDirectory;
			dialog.Filter = string.Join("|", new List<CommonFileDialogFilter>(filters).ConvertAll(f => f.WinFormsFilter));
			if (dialog.ShowDialog(owner) != DialogResult.OK)
				return false;
			FileName = dialog.FileName;
			SelectedFileTypeIndex = dialog.FilterIndex;
			return true;
		}

		/// <summary>asks the text of the text boxes added to the dialog, under their labels</summary>
		bool AskControls(IWin32Window owner)
		{
			using (Form box = new Form())
			{
				box.Text = Title;
				box.FormBorderStyle = FormBorderStyle.FixedDialog;
				box.StartPosition = FormStartPosition.CenterParent;
				box.MinimizeBox = box.MaximizeBox = box.ShowInTaskbar = false;
				int y = 10;
				List<TextBox> textBoxes = new List<TextBox>();
				foreach (CommonFileDialogControl control in controls)
				{
					Control shown = control is CommonFileDialogTextBox ? (Control)new TextBox() : new Label();
					shown.Text = control.Text;
					shown.SetBounds(10, y, 260, 20);
					box.Controls.Add(shown);
					textBoxes.Add(shown as TextBox);
					y += 26;
				}
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(195, y + 4, 75, 23);
				box.Controls.Add(ok);
				box.AcceptButton = ok;
				box.ClientSize = new Size(280, y + 37);
				if (box.ShowDialog(owner) != DialogResult.OK)
					return false;
				for (int i = 0; i < controls.Count; i++)
					if (textBoxes[i] != null)
						controls[i].Text = textBoxes[i].Text;
				return true;
			}
		}

		/// <summary>the WinForms dialogs live only while shown: nothing is held</summary>
		public void Dispose()
		{
		}
	}

	public class CommonOpenFileDialog : CommonFileDialog
	{
		readonly List<string> fileNames = new List<string>();

		public bool IsFolderPicker { get; set; }
		public bool Multiselect { get; set; }

		public IEnumerable<string> FileNames
		{
			get { return fileNames; }
		}

		protected override bool Ask(IWin32Window owner)
		{
			fileNames.Clear();
			if (IsFolderPicker)
			{
				using (FolderBrowserDialog dialog = new FolderBrowserDialog())
				{
					dialog.Description = Title;
					dialog.SelectedPath = string.IsNullOrEmpty(DefaultFileName) ? InitialDirectory ?? "" : DefaultFileName;
					if (dialog.ShowDialog(owner) != DialogResult.OK)
						return false;
					FileName = dialog.SelectedPath;
					fileNames.Add(FileName);
					return true;
				}
			}
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Multiselect = Multiselect;
				if (!Ask(dialog, owner))
					return false;
				fileNames.AddRange(dialog.FileNames);
				return true;
			}
		}
	}

	public class CommonSaveFileDialog : CommonFileDialog
	{
		public string DefaultExtension { get; set; }
		public bool AlwaysAppendDefaultExtension { get; set; }
		public bool OverwritePrompt { get; set; }

		protected override bool Ask(IWin32Window owner)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.DefaultExt = DefaultExtension;
				dialog.AddExtension = AlwaysAppendDefaultExtension;
				dialog.OverwritePrompt = OverwritePrompt;
				return Ask(dialog, owner);
			}
		}
	}
}

namespace Microsoft.WindowsAPICodePack.Dialogs.Controls
{
	public class CommonFileDialogLabel : CommonFileDialogControl
	{
		public CommonFileDialogLabel(string text)
		{
			Text = text;
		}
	}

	public class CommonFileDialogTextBox : CommonFileDialogControl
	{
		public CommonFileDialogTextBox(string text)
		{
			Text = text;
		}
	}
}
