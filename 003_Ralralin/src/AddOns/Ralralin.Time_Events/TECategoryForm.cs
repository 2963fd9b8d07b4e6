namespace Ralralin.Time_Events
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Small dialog choosing the category of a time event: one of the categories already used
  /// or a new name typed in. An empty name removes the category.
  /// </summary>
  public class TECategoryForm : Form
  {
    private ComboBox comboBoxCategory;

    public TECategoryForm(AutoCompleteStringCollection categories)
    {
      Text = Utilities.GetString(CategoryMess.Info, "TE_Category");
      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      ShowInTaskbar = false;
      ClientSize = new Size(220, 62);

      comboBoxCategory = new ComboBox();
      comboBoxCategory.SetBounds(6, 6, 208, 21);
      foreach (String category in categories)
        comboBoxCategory.Items.Add(category);
      comboBoxCategory.AutoCompleteCustomSource = categories;
      comboBoxCategory.AutoCompleteSource = AutoCompleteSource.CustomSource;
      comboBoxCategory.AutoCompleteMode = AutoCompleteMode.SuggestAppend;

      Button buttonOK = new Button();
      buttonOK.Text = "OK";
      buttonOK.DialogResult = DialogResult.OK;
      buttonOK.SetBounds(58, 33, 75, 23);
      Button buttonCancel = new Button();
      buttonCancel.Text = "Cancel";
      buttonCancel.DialogResult = DialogResult.Cancel;
      buttonCancel.SetBounds(139, 33, 75, 23);

      Controls.AddRange(new Control[] { comboBoxCategory, buttonOK, buttonCancel });
      AcceptButton = buttonOK;
      CancelButton = buttonCancel;
    }

    /// <summary>
    /// The category shown and chosen; null when no name is given.
    /// </summary>
    public String Category
    {
      get
      {
        String name = comboBoxCategory.Text.Trim();
        return name.Length > 0 ? name : null;
      }
      set { comboBoxCategory.Text = value ?? String.Empty; }
    }
  }
}
