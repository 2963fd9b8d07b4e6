/*
 * Sends a support mail through SupportForm to a local SMTP receiver and checks what arrives.
 * Settings are loaded from an XML fragment before the form is built, pointing the mail host at the
 * loopback without SSL. The form's private text boxes are filled, and its private send handler is
 * invoked by reflection. A SynchronizationContext that drops posts is installed for the send, and
 * the previous context is restored in finally.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Ralralin.Application_Forms;
using Smtp;
using Xunit;

namespace CameraMix.Tests
{
    public class HelpTests
    {
        // Drops the send-completed notice (its message box would wait for a click).
        class DroppingContext : SynchronizationContext
        {
            /// <summary>
            /// Post discards the callback, so nothing queued back through this context ever runs.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) { }
        }

        static Control Field(SupportForm form, string name)
        {
            // Reads a private field by name; if the name is not found, GetField returns null and
            // the call throws.
            return (Control)typeof(SupportForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        // The support mail, pointed by the settings at a receiver on the loopback, arrives with its body and attachment.
        [Fact]
        public void SupportMailReachesTheReceiverWithBodyAndAttachment()
        {
            string attached = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            File.WriteAllText(attached, "<log>camera 42</log>");
            string settings = "<SettingsCategory name=\"SupportForm\"><FromMailName>Ann Lee</FromMailName><FromAddress>ann@lab.test</FromAddress>"
                + "<UseSsl>false</UseSsl><MailHost>127.0.0.1</MailHost></SettingsCategory>";
            using (XmlReader reader = XmlReader.Create(new StringReader(settings)))
            {
                // Positions the reader on the SettingsCategory element before it is passed on.
                reader.MoveToContent();
                SupportForm.LoadSettings(reader);
            }
            SynchronizationContext previous = SynchronizationContext.Current;
            try
            {
                using (SmtpReceiver receiver = new SmtpReceiver(IPAddress.Loopback, 587, null))
                using (SupportForm form = new SupportForm())
                {
                    Field(form, "textBoxSubject").Text = "Capture stops";
                    Field(form, "textBoxBody").Text = "The capture stops after 3 s.";
                    Field(form, "textBoxAttachments").Text = attached;
                    // Installed only now, just before the send, so the form was created under the
                    // previous context.
                    SynchronizationContext.SetSynchronizationContext(new DroppingContext());
                    typeof(SupportForm).GetMethod("buttonSend_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

                    // Waits up to 10 000 ms for one message.
                    Assert.True(receiver.WaitForMessages(1, 10000));
                    ReceivedMail mail = receiver.Messages[0];
                    Assert.Equal("ann@lab.test", mail.From);
                    Assert.Equal(new[] { "support@example.com" }, mail.To);
                    Assert.Equal("Capture stops", mail.Subject);
                    Assert.Contains("Ann Lee", mail.Parts[0].Text);
                    Assert.EndsWith("The capture stops after 3 s.", mail.Parts[0].Text);
                    // The attachment is found by file name, and its bytes are compared with the
                    // text written above.
                    MailPart part = mail.Parts.Find(p => p.FileName == Path.GetFileName(attached));
                    Assert.Equal("<log>camera 42</log>", Encoding.ASCII.GetString(part.Content));
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                File.Delete(attached);
            }
        }
    }
}
