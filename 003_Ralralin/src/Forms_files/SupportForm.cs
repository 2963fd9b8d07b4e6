/*
 * Builds and sends a support mail from a dialog: the user enters a sender name and address, a
 * subject and a body, and can list attachment files by picking them, dropping them or typing them.
 * On Send, the body gets a block of machine and OS details in front of the typed text. The mail
 * gets the default files, an optional JPEG screenshot and the listed files, and goes out through
 * an SmtpClient with SendAsync. The client field is non-null only between SendAsync and the
 * SendCompleted handler, and closing or pressing OK consults it to offer cancelling. The static
 * sender, SSL and host values are shared by all instances: LoadSettings and SaveSettings read and
 * write them, and closing the form copies the text boxes back into them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ServiceModel;
using System.Xml;
using System.Management;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Net.Mime;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using Ralralin;
using Ralralin.Pref;

namespace Ralralin.Application_Forms
{
  /// <summary>
  /// Static fields keep the sender details between instances, and the instance fields hold the
  /// controls and the pending send.
  /// </summary>
  public class SupportForm : System.Windows.Forms.Form
{
  #region Public Events and Delegates
    #endregion

  #region Public and Protected Fields and Constants
  /// <summary>
  /// Written on close from the address box and by LoadSettings; SaveSettings writes nothing while
  /// this is null.
  /// </summary>
  private static string fromMailAddress;
  private static string fromMailName;
  /// <summary>
  /// When true, sending uses mailSslHost and sets EnableSsl; when false it uses mailHost.
  /// </summary>
  private static bool enableSsl = true;
  // SMTP hosts: from the settings, the encrypted strings by default
  private static string mailHost = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76544);
  private static string mailSslHost = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56940);
  #endregion

  #region Static Fields and Constants
  /// <summary>
  /// Cleared to null in OnClosing; the completion handler uses it as the owner of the success
  /// message and only re-enables the buttons while it is non-null.
  /// </summary>
  public static SupportForm theSupportForm;
  /// <summary>
  /// Doubles as the "send pending" flag: created in buttonSend_Click, disposed and nulled in
  /// client_SendCompleted.
  /// </summary>
  private SmtpClient client;
  #endregion

  #region Private Fields
  /// <summary>
  /// Compared against Path.GetExtension(...).ToLower() output, so an entry must include the leading
  /// dot and be lower case to ever match.
  /// </summary>
  private System.Collections.Generic.List<string> allowedAttachmentExtensions;
  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.Label label1;
  private System.Windows.Forms.TextBox textBoxFromName;
  private System.Windows.Forms.Label label2;
  private System.Windows.Forms.TextBox textBoxFromMailAddress;
  private System.Windows.Forms.Label label3;
  private System.Windows.Forms.TextBox textBoxBody;
  private System.Windows.Forms.Button buttonOK;
  private System.Windows.Forms.Button buttonSend;
  private System.Windows.Forms.Button buttonAddAttachment;
  private System.Windows.Forms.TextBox textBoxAttachments;
  private System.Windows.Forms.Label label4;
  private System.Windows.Forms.TextBox textBoxSubject;
  private System.Windows.Forms.ToolTip toolTips;
  private System.Windows.Forms.CheckBox checkBoxScreenshot;
  private GroupBox groupBoxAttachments;
  #endregion

  #region Constructors and Destructors
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  public SupportForm()
  {
    RuntimeSupport.RuntimeInitializer.Initialize();
    // Each of these eleven codes also has a branch in CreateAttachment, so a dropped file that
    // passes this filter gets a media type there; an entry added here without a branch there is
    // accepted on drop and then silently left out of the mail.
    allowedAttachmentExtensions = new List<string>(new string[]
    {
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(26844),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(26794),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58284),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75788),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75802),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75814),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75540),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6980),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75828),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6464),
      OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75840)
    });

    // Must run before the text boxes below are touched, since it creates them.
    this.InitializeComponent();

    this.Icon = Ralralin.Properties.Resources.AppIcon;

    // With no remembered name (null or empty) the Windows user name is offered instead.
    this.textBoxFromName.Text = (fromMailName == null || fromMailName.Length == 0)? Environment.UserName : fromMailName;
    this.textBoxFromMailAddress.Text = fromMailAddress;
  }
  #endregion

  #region Private Methods
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private string GetString(
    string code
  )
  {
    return Utilities.GetString(code);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private DialogResult ShowMessage(
    System.Windows.Forms.Form owner,
    string errTitleCode,
    string errMessCode,
    MessageBoxButtons buttons,
    MessageBoxIcon icon
  )
  {
    return Utilities.ShowMessage(owner, errTitleCode, errMessCode, buttons, icon);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private DialogResult ShowMessage(
    System.Windows.Forms.Form owner,
    string errTitleCode,
    string errMessCode,
    string parameter,
    MessageBoxButtons buttons,
    MessageBoxIcon icon
  )
  {
    return Utilities.ShowMessage(owner, errTitleCode, errMessCode, parameter, buttons, icon);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private DialogResult ShowMessage(
    System.Windows.Forms.Form owner,
    string errTitleCode,
    string errMessCode,
    string[] parameters,
    MessageBoxButtons buttons,
    MessageBoxIcon icon
  )
  {
    return Utilities.ShowMessage(owner, errTitleCode, errMessCode, parameters, buttons, icon);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  protected override void OnClosing(CancelEventArgs e)
  {
    // AskCancelSend returns 0 with no send pending and -1 when the user chose to cancel it, so
    // both let the form close; 1 means the user wants the send to continue.
    if(AskCancelSend(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75852)) <= 0)
    {
      this.Owner.RemoveOwnedForm(this);

      // Stored back into the statics so the next instance and SaveSettings see what was typed.
      fromMailName = this.textBoxFromName.Text;
      fromMailAddress = this.textBoxFromMailAddress.Text;

      base.OnClosing(e);
      theSupportForm = null;
    }
    else
    {
      // Keeps the form open so the pending send and its completion handler still have their
      // controls.
      e.Cancel = true;
    }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void buttonOK_Click(
    object sender,
    EventArgs e
  )
  {
    // The returned code is ignored here; the click only offers to cancel a pending send.
    AskCancelSend(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75900));
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private int AskCancelSend(
    string clickTitleCode
  )
  {
    // Returns 0 immediately when nothing is being sent, without any prompt.
    if(this.client != null)
    {
      if(ShowMessage(this,
                     OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75946),
                     clickTitleCode,
                     MessageBoxButtons.YesNo,
                     MessageBoxIcon.Question) == DialogResult.Yes)
      {
        // Checked again because the modal question box pumps messages, so SendCompleted can run
        // and null the client while it is open.
        if(this.client != null)
        {
          this.client.SendAsyncCancel();
          return -1;
        }
      }
      // Reached when the user answers No, and also when Yes was chosen but the send finished
      // during the prompt.
      return 1;
    }
    return 0;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void textBoxFromMailAddress_Validating(
    object sender,
    CancelEventArgs e
  )
  {
    try
    {
      // Only the exception matters: an empty or malformed address throws, the message is shown and
      // Cancel keeps the focus in the box.
      MailAddress from = new MailAddress(this.textBoxFromMailAddress.Text);
    }
    catch(System.Exception ex)
    {
      MessageBox.Show(this, ex.Message);
      e.Cancel = true;
    }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void buttonAddAttachment_Click(
    object sender,
    EventArgs e
  )
  {
    // SelectFiles returns null when the dialog is cancelled, which AddFileNames ignores.
    List<string> selectedFileNames = SelectFiles(this.Handle);
    AddFileNames(selectedFileNames);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void AddFileNames(
    List<string> fileNames
  )
  {
    if(fileNames == null ||
      fileNames.Count == 0)
    {
      return;
    }
    // Starts from the current lines so earlier entries keep their order, including typed or blank
    // lines.
    List<string> fileNamesTotal = new List<string>();
    foreach(string filename in this.textBoxAttachments.Lines)
    {
      fileNamesTotal.Add(filename);
    }
    foreach(string filename in fileNames)
    {
      // Exact, case-sensitive string match. With lines {a.txt} and new names {a.txt, b.log}, the
      // result is {a.txt, b.log}.
      if(!fileNamesTotal.Contains(filename))
      {
        fileNamesTotal.Add(filename);
      }
    }
    this.textBoxAttachments.Lines = fileNamesTotal.ToArray();
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private List<string> SelectFiles(
    IntPtr ownerHandle
  )
  {
    // Stays null unless the dialog ends with Ok.
    List<string> selectedFiles = null;
    using(CommonOpenFileDialog dlg = new CommonOpenFileDialog())
    {
      dlg.Title = this.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75968));
      dlg.Multiselect = true;

      // Three filters are offered; picked files are not checked against
      // allowedAttachmentExtensions, so unsupported ones are only dropped later by
      // CreateAttachment.
      dlg.Filters.Add(new CommonFileDialogFilter(
                            this.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(22142)),
                            OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76006)));

      dlg.Filters.Add(new CommonFileDialogFilter(
                            this.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6950)),
                            OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76052)));

      dlg.Filters.Add(new CommonFileDialogFilter(
                            this.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76106)),
                            OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76140)));

      // Passing the handle parents the dialog to this form's window.
      if(dlg.ShowDialog(ownerHandle) == CommonFileDialogResult.Ok)
      {
        selectedFiles = new List<string>();
        foreach(string filename in dlg.FileNames)
        {
          selectedFiles.Add(filename);
        }
      }
    }

    return selectedFiles;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void textBoxAttachments_DragEnter(
    object sender,
    DragEventArgs e
  )
  {
    // The dragged data is read in format 6598 and cast to an array of path strings.
    if(e.Data.GetDataPresent(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6598)))
    {
      string[] filenames = (string[])e.Data.GetData(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6598));
      if(filenames != null)
      {
        for(int i = 0; i < filenames.Length; ++i)
        {
          // Lower-casing makes the check case-insensitive, so an upper-case form of an allowed
          // extension still matches.
          string extension = System.IO.Path.GetExtension(filenames[i]).ToLower();
          if(extension != null &&
             allowedAttachmentExtensions.Contains(extension))
          {
            // One qualifying file is enough to allow the drop; the full list is filtered again in
            // DragDrop.
            e.Effect = DragDropEffects.Copy;
            return;
          }
        }
      }
    }
    // With no qualifying file the cursor shows no-drop and DragDrop is not raised.
    e.Effect = DragDropEffects.None;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void textBoxAttachments_DragDrop(
    object sender,
    DragEventArgs e
  )
  {
    // The Effect test repeats the DragEnter decision, so a refused drag adds nothing.
    if(e.Effect == DragDropEffects.Copy &&
       e.Data.GetDataPresent(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6598)))
    {
      string[] filenames = (string[])e.Data.GetData(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6598));
      if(filenames != null)
      {
        List<string> filenamesList = new List<string>();
        for(int i = 0; i < filenames.Length; ++i)
        {
          string extension = System.IO.Path.GetExtension(filenames[i]).ToLower();
          if(extension != null &&
             allowedAttachmentExtensions.Contains(extension))
          {
            // Only files with an allowed extension are kept. Dropping three files where one
            // qualifies adds just that one.
            filenamesList.Add(filenames[i]);
          }
        }
        AddFileNames(filenamesList);
      }
    }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void CollectDefaultAttachments(
    AttachmentCollection attachments
  )
  {
    Attachment attachment = null;

    // Each default file goes through CreateAttachment, so a missing file or one with an unlisted
    // extension just yields null and is skipped.
    attachment = CreateAttachment(Preferences.FileName);
    if(attachment != null)
    {
      attachments.Add(attachment);
    }
    // cA2A7gD5A6 supplies the second default file name.
    attachment = CreateAttachment(v6yElRkj2pYap79Eyr.nHDF0dsQ2B8mIJ8Api.cA2A7gD5A6());
    if(attachment != null)
    {
      attachments.Add(attachment);
    }
    attachment = CreateAttachment(CameraMixForm.GenICamSettingsFileName);
    if(attachment != null)
    {
      attachments.Add(attachment);
    }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private int CollectSelectedAttachments(
    AttachmentCollection attachments
  )
  {
    // The screenshot, when requested, is added before the listed files, after the defaults already
    // in the collection.
    if(this.checkBoxScreenshot.Checked)
    {
      Attachment attachment = CreateScreenshotAttachment();
      if(attachment != null)
      {
        attachments.Add(attachment);
      }
    }

    // Every line of the box is tried; a blank line has an empty extension, matches no branch and
    // is skipped.
    foreach(string filename in this.textBoxAttachments.Lines)
    {
      Attachment attachment = CreateAttachment(filename);
      if(attachment != null)
      {
        attachments.Add(attachment);
      }
    }

    // The count covers the whole collection, including default attachments added before this call;
    // the caller ignores it.
    return attachments.Count;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private Attachment CreateScreenshotAttachment()
  {
    Bitmap bmp = null;
    MemoryStream memstrm = null;
    try
    {
      bmp = Utilities.GetScreenBitmap(1f);

      memstrm = new MemoryStream();
      EncoderParameters encParams = new EncoderParameters(1);
      // JPEG quality 50 on the encoder's 0 to 100 scale.
      EncoderParameter encParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 50L);
      encParams.Param[0] = encParam;
      ImageCodecInfo imgCodec = Utilities.GetImageEncoderInfo(ImageFormat.Jpeg);
      bmp.Save(memstrm, imgCodec, encParams);
      // Save leaves the position at the end; without the rewind the attachment would read no
      // bytes.
      memstrm.Position = 0;

      // The stream now holds the encoded image, so the bitmap can go; the stream stays open and is
      // disposed with the attachment in client_SendCompleted.
      bmp.Dispose();
      bmp = null;

      // Uses the same media type code as the first extension branch in CreateAttachment.
      ContentType pngType = new ContentType();
      pngType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76162);
      Attachment data =  new Attachment(memstrm, pngType);
      data.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76186);
      return data;
    }
    catch
    {
      // Any failure releases what was created and returns null, so the mail is sent without a
      // screenshot.
      if(bmp != null)
      {
        bmp.Dispose();
      }
      if(memstrm != null)
      {
        memstrm.Dispose();
        memstrm = null;
      }
      return null;
    }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private Attachment CreateAttachment(
    string filename
  )
  {
    try
    {
      ContentType contentType = new ContentType();

      // A blank name gives an empty extension and falls to the final else; a null name throws here
      // and is caught below.
      string extension = System.IO.Path.GetExtension(filename).ToLower();
      if(extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(26794)) ||
         extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(58284)))
      {
        contentType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76162);
      }
      else if(extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(26844)))
      {
        contentType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76218);
      }
      else if(extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75788)))
      {
        contentType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76240);
      }
      else if(extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6980)))
      {
        contentType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76264);
      }
      else if(extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75814)) ||
              extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75802)))
      {
        contentType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76288);
      }
      else if(extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75540)))
      {
        contentType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76310);
      }
      else if(extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75828)))
      {
        contentType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76340);
      }
      else if(extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(6464)))
      {
        contentType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76360);
      }
      else if(extension.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75840)))
      {
        contentType.MediaType = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76394);
      }
      else
      {
        // Unlisted extensions produce no attachment, so the file is left out without a message.
        return null;
      }
      return new Attachment(filename, contentType);
    }
    catch
    {
      return null;
    }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void buttonSend_Click(
    object sender,
    EventArgs e
  )
  {
    // This value is both the recipient below and the user name of the SMTP credential, with
    // fromName passed as the password.
    string fromAddress = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56616);
    string fromName = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56658);

    try
    {
      // Trimmed before parsing; an invalid address throws and is reported by the catch, and
      // nothing is sent.
      MailAddress from = new MailAddress(this.textBoxFromMailAddress.Text.Trim());

      MailAddress to = new MailAddress(fromAddress);

      MailMessage mailMessage = new MailMessage(from, to);
      mailMessage.SubjectEncoding = System.Text.Encoding.UTF8;

      // An empty subject aborts here, before the client is created, with a localized message shown
      // by the catch.
      if(this.textBoxSubject.Text == null ||
         this.textBoxSubject.Text.Length == 0)
      {
        throw new Exception(this.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76428)));
      }
      mailMessage.Subject = this.textBoxSubject.Text;
      mailMessage.BodyEncoding = System.Text.Encoding.UTF8;
      // The body starts with the product line, then machine name, OS release and version (an extra
      // part only on Windows 10), bitness, processor count, user name, the entered name if any,
      // and finally the typed text.
      mailMessage.Body = string.Format(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76484), Utilities.ProductNameVersionCpu);
      mailMessage.Body += string.Format(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56716),
                                         Environment.MachineName,
                                         Utilities.OsRelease.ToString() + OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56782) + Utilities.OsVersion?.ToString(),
                                         (Utilities.IsWindows10() ? OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56788) : ""),
                                         (Environment.Is64BitOperatingSystem ? OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56826) : OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56816)));
      mailMessage.Body += string.Format(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56836),
                                          Environment.ProcessorCount);
      mailMessage.Body += string.Format(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56874),
                                        Environment.UserName);
      if(this.textBoxFromName.Text != null &&
         this.textBoxFromName.Text.Length > 0)
      {
        mailMessage.Body += string.Format(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76518),
                                          this.textBoxFromName.Text);
      }
      mailMessage.Body += this.textBoxBody.Text;

      // Default attachments come first, then the screenshot and listed files.
      CollectDefaultAttachments(mailMessage.Attachments);
      CollectSelectedAttachments(mailMessage.Attachments);

      // Both branches use port 587 and the same credential; only the host and EnableSsl differ.
      if(!enableSsl)
      {
        this.client = new SmtpClient(mailHost);
        this.client.Port = 587;
        this.client.UseDefaultCredentials = false;
        this.client.Credentials = new NetworkCredential(fromAddress, fromName);
      }
      else
      {
        this.client = new SmtpClient(mailSslHost);
        this.client.Port = 587;
        this.client.UseDefaultCredentials = false;
        this.client.Credentials = new NetworkCredential(fromAddress, fromName);
        this.client.EnableSsl = enableSsl;
      }

      // A new client is built for every send, so the handler is attached once per client.
      client.SendCompleted += this.client_SendCompleted;
      // The state object carries the sender, subject and attachments to client_SendCompleted,
      // which reports with them and disposes them.
      client.SendAsync(mailMessage, new MailCompletionInfo(from, mailMessage.Subject, mailMessage.Attachments));
      // Send is disabled to prevent a second send while this one is pending; OK is enabled to
      // offer cancelling.
      this.buttonSend.Enabled = false;
      this.buttonOK.Enabled = true;
    }
    catch(System.Exception ex)
    {
      MessageBox.Show(this, ex.Message, this.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75946)));
      return;
    }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void client_SendCompleted(
    object sender,
    AsyncCompletedEventArgs e
  )
  {
    // Null when the state is not a MailCompletionInfo; the disposal step below checks for that.
    MailCompletionInfo mi = e.UserState as MailCompletionInfo;
    if(e.Cancelled)
    {
      ShowMessage(this,
                  OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75946),
                  OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76580),
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Stop);
    }
    if(e.Error != null)
    {
      MessageBox.Show(this, e.Error.ToString(), this.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(75946)), MessageBoxButtons.OK, MessageBoxIcon.Stop);
    }
    // Success is reported only when the send was neither cancelled nor failed; the two other cases
    // are shown separately above.
    if(!e.Cancelled && e.Error == null)
    {
      ShowMessage(SupportForm.theSupportForm,
                  OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76624),
                  OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76648),
                  new string[] { mi.Subject, mi.From.Address},
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Information);
    }

    // Disposing the attachments closes the files they read and the screenshot stream.
    if(mi != null)
    {
      if(mi.Attachment != null)
      {
        mi.Attachment.Dispose();
      }
      if(mi.Attachments != null)
      {
        foreach(Attachment attachment in mi.Attachments)
        {
          attachment.Dispose();
        }
      }
    }
    // Nulling the client ends the pending state, so closing or OK no longer prompts.
    if(this.client != null)
    {
      this.client.Dispose();
      this.client = null;
    }
    // Skipped after OnClosing has cleared theSupportForm.
    if(SupportForm.theSupportForm != null)
    {
      this.buttonSend.Enabled = true;
      this.buttonOK.Enabled = false;
    }
  }

  #endregion

  #region Public Methods
  ///<summary>
  /// Constant string to show that this category of settings are associated with this class
  ///</summary>
  public static string XmlSettingsCategoryName
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
      // The same code is used as the form's Name in InitializeComponent.
      return OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76686);
    }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  public static void LoadSettings(
    XmlReader reader
  )
  {
    try
    {
      // The reader starts on the category's start element; its name marks where the category ends.
      string outerElementName = reader.Name;

      reader.Read();
      // Runs until the end element with that name. For a category holding MailHost and an unknown
      // element, the loop reads MailHost, skips the unknown element with SkipElement, and stops on
      // the closing tag.
      while(reader.NodeType != XmlNodeType.EndElement ||
            !reader.Name.Equals(outerElementName))
      {
        if(reader.NodeType == XmlNodeType.Element)
        {
          if(reader.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76712)))
          {
            reader.MoveToContent();
            // ReadElementContentAs methods move past the element's end, so no extra Read is needed
            // after them.
            SupportForm.fromMailName = reader.ReadElementContentAsString();
          }
          else if(reader.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76742)))
          {
            reader.MoveToContent();
            SupportForm.fromMailAddress = reader.ReadElementContentAsString();
          }
          else if(reader.Name.Equals(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76774)))
          {
            reader.MoveToContent();
            // Accepts xsd boolean text; anything else throws and ends loading, keeping the values
            // already read.
            SupportForm.enableSsl = reader.ReadElementContentAsBoolean();
          }
          else if(reader.Name.Equals("MailHost"))
          {
            reader.MoveToContent();
            SupportForm.mailHost = reader.ReadElementContentAsString();
          }
          else if(reader.Name.Equals("MailSslHost"))
          {
            reader.MoveToContent();
            SupportForm.mailSslHost = reader.ReadElementContentAsString();
          }
          else
          {
            XmlUtilities.SkipElement(reader);
          }
        }
        else
        {
          // Whitespace, comments and other non-element nodes are stepped over one at a time.
          reader.Read();
        }
      }
    }
    catch
    {
    }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  public static void SaveSettings(
    XmlWriter writer
  )
  {
    // Nothing is written until a sender address exists, either loaded or copied from the form on
    // closing.
    if(SupportForm.fromMailAddress == null)
    {
      return;
    }
    // The header opens the category element that WriteEndElement closes; the element names must
    // match those tested in LoadSettings.
    XmlUtilities.WriteCategorySettingsHeader(writer, XmlSettingsCategoryName);

    XmlUtilities.WriteElement(writer, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76712), SupportForm.fromMailName);
    XmlUtilities.WriteElement(writer, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76742), SupportForm.fromMailAddress);
    XmlUtilities.WriteElement(writer, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76774), SupportForm.enableSsl);
    XmlUtilities.WriteElement(writer, "MailHost", SupportForm.mailHost);
    XmlUtilities.WriteElement(writer, "MailSslHost", SupportForm.mailSslHost);

    writer.WriteEndElement();
  }
  #endregion

  #region Protected Methods
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  protected override void Dispose(
    bool disposing
  )
  {
    // Releases the tooltip container created in InitializeComponent.
    if(disposing &&
       components != null)
    {
      this.components.Dispose();
    }
    base.Dispose(disposing);
  }
  #endregion

  #region Windows Form Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new global::Ralralin.ResourcesMgr.FormResources(typeof(SupportForm));
    this.label1 = new System.Windows.Forms.Label();
    this.textBoxFromName = new System.Windows.Forms.TextBox();
    this.label2 = new System.Windows.Forms.Label();
    this.textBoxFromMailAddress = new System.Windows.Forms.TextBox();
    this.label3 = new System.Windows.Forms.Label();
    this.textBoxBody = new System.Windows.Forms.TextBox();
    this.buttonSend = new System.Windows.Forms.Button();
    this.buttonOK = new System.Windows.Forms.Button();
    this.buttonAddAttachment = new System.Windows.Forms.Button();
    this.textBoxAttachments = new System.Windows.Forms.TextBox();
    this.label4 = new System.Windows.Forms.Label();
    this.textBoxSubject = new System.Windows.Forms.TextBox();
    this.toolTips = new System.Windows.Forms.ToolTip(this.components);
    this.checkBoxScreenshot = new System.Windows.Forms.CheckBox();
    this.groupBoxAttachments = new System.Windows.Forms.GroupBox();
    this.groupBoxAttachments.SuspendLayout();

    this.SuspendLayout();

    resources.ApplyResources(this.label1, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76790));
    this.label1.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76790);

    // textBoxFromName
    //
    resources.ApplyResources(this.textBoxFromName, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76812));
    this.textBoxFromName.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76812);

    // label2
    //
    resources.ApplyResources(this.label2, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56422));
    this.label2.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56422);

    // textBoxFromMailAddress
    //
    resources.ApplyResources(this.textBoxFromMailAddress, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56270));
    this.textBoxFromMailAddress.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56270);
    this.toolTips.SetToolTip(this.textBoxFromMailAddress, resources.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56298)));
    this.textBoxFromMailAddress.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxFromMailAddress_Validating);

    // label3
    //
    resources.ApplyResources(this.label3, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(11086));
    this.label3.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(11086);

    // textBoxBody
    //
    resources.ApplyResources(this.textBoxBody, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76838));
    this.textBoxBody.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76838);

    // buttonSend
    //
    resources.ApplyResources(this.buttonSend, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56126));
    this.buttonSend.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56126);
    this.toolTips.SetToolTip(this.buttonSend, resources.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(56150)));
    this.buttonSend.UseVisualStyleBackColor = true;
    this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);

    // buttonOK
    //
    resources.ApplyResources(this.buttonOK, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(26142));
    this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.buttonOK.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(26142);
    this.toolTips.SetToolTip(this.buttonOK, resources.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(37486)));
    this.buttonOK.UseVisualStyleBackColor = true;
    this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);

    // buttonAddAttachment
    //
    resources.ApplyResources(this.buttonAddAttachment, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76878));
    this.buttonAddAttachment.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76878);
    this.toolTips.SetToolTip(this.buttonAddAttachment, resources.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76928)));
    this.buttonAddAttachment.UseVisualStyleBackColor = true;
    this.buttonAddAttachment.Click += new System.EventHandler(this.buttonAddAttachment_Click);

    // textBoxAttachments
    //
    this.textBoxAttachments.AllowDrop = true;
    resources.ApplyResources(this.textBoxAttachments, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76994));
    this.textBoxAttachments.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76994);
    this.toolTips.SetToolTip(this.textBoxAttachments, resources.GetString(OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(77034)));
    this.textBoxAttachments.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxAttachments_DragDrop);
    this.textBoxAttachments.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBoxAttachments_DragEnter);

    // label4
    //
    resources.ApplyResources(this.label4, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(77090));
    this.label4.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(77090);

    // textBoxSubject
    //
    resources.ApplyResources(this.textBoxSubject, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(77118));
    this.textBoxSubject.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(77118);

    // checkBoxScreenshot
    //
    resources.ApplyResources(this.checkBoxScreenshot, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(77150));
    this.checkBoxScreenshot.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(77150);
    this.checkBoxScreenshot.UseVisualStyleBackColor = true;

    // groupBoxAttachments
    //
    resources.ApplyResources(this.groupBoxAttachments, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(77190));
    this.groupBoxAttachments.Controls.Add(this.buttonAddAttachment);
    this.groupBoxAttachments.Controls.Add(this.textBoxAttachments);
    this.groupBoxAttachments.Controls.Add(this.checkBoxScreenshot);
    this.groupBoxAttachments.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(77190);
    this.groupBoxAttachments.TabStop = false;

    // SupportForm
    //
    resources.ApplyResources(this, OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(1896));
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.CancelButton = this.buttonOK;
    this.Controls.Add(this.groupBoxAttachments);
    this.Controls.Add(this.textBoxSubject);
    this.Controls.Add(this.label4);
    this.Controls.Add(this.buttonOK);
    this.Controls.Add(this.buttonSend);
    this.Controls.Add(this.textBoxBody);
    this.Controls.Add(this.label3);
    this.Controls.Add(this.textBoxFromMailAddress);
    this.Controls.Add(this.label2);
    this.Controls.Add(this.textBoxFromName);
    this.Controls.Add(this.label1);
    this.Name = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(76686);
    this.groupBoxAttachments.ResumeLayout(false);
    this.groupBoxAttachments.PerformLayout();

    this.ResumeLayout(false);
    this.PerformLayout();
  }
  #endregion
}
}
