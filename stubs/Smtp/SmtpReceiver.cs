// Stand-in for the mail server that the help menu's windows send to (the support mail of SupportForm and the
// registration request of RegisterForm go to the maker's SMTP host on port 587): a small SMTP receiver on a local
// address that keeps every message it receives, parsed into its MIME parts, and writes each one as <n>.eml into a
// folder when one is given. Plain SMTP only: it offers neither STARTTLS nor AUTH, so senders must not ask for SSL.
// For tries, as a program of its own:
//   mcs -d:SMTP_RECEIVER_MAIN stubs/Smtp/SmtpReceiver.cs -out:SmtpReceiver.exe && mono SmtpReceiver.exe 587 /tmp/mails
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Smtp
{
    /// <summary>One part of a received message (the whole message when it is not multipart).</summary>
    public class MailPart
    {
        public string ContentType;
        public string FileName;
        public byte[] Content;
        public string Text;
    }

    /// <summary>A message as received: envelope, raw data, subject and leaf MIME parts.</summary>
    public class ReceivedMail
    {
        public string From;
        public List<string> To = new List<string>();
        public string Data;
        public string Subject;
        public List<MailPart> Parts = new List<MailPart>();
    }

    public sealed class SmtpReceiver : IDisposable
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        readonly TcpListener listener;
        readonly string folder;
        readonly List<ReceivedMail> messages = new List<ReceivedMail>();

        public SmtpReceiver(IPAddress address, int port, string folder)
        {
            this.folder = folder;
            listener = new TcpListener(address, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "SMTP receiver" }.Start();
        }

        /// <summary>The messages received so far.</summary>
        public ReceivedMail[] Messages
        {
            get { lock (messages) return messages.ToArray(); }
        }

        /// <summary>Waits until at least <paramref name="count"/> messages arrived; false on time-out.</summary>
        public bool WaitForMessages(int count, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            lock (messages)
            {
                while (messages.Count < count)
                {
                    int left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0 || !Monitor.Wait(messages, left))
                        return messages.Count >= count;
                }
            }
            return true;
        }

        public void Dispose()
        {
            listener.Stop();
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Converse(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Converse(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Latin1);
                StreamWriter writer = new StreamWriter(stream, Latin1) { NewLine = "\r\n", AutoFlush = true };
                writer.WriteLine("220 localhost SMTP receiver ready");
                ReceivedMail mail = new ReceivedMail();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    if (verb == "EHLO")
                        writer.Write("250-localhost\r\n250 8BITMIME\r\n");
                    else if (verb == "HELO" || verb == "NOOP")
                        writer.WriteLine("250 OK");
                    else if (verb == "RSET")
                    {
                        mail = new ReceivedMail();
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "MAIL")
                    {
                        mail.From = Address(line);
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "RCPT")
                    {
                        mail.To.Add(Address(line));
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "DATA")
                    {
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        StringBuilder data = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                            data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                        mail.Data = data.ToString();
                        Store(mail);
                        mail = new ReceivedMail();
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "QUIT")
                    {
                        writer.WriteLine("221 Bye");
                        break;
                    }
                    else
                        writer.WriteLine("502 Command not implemented");
                }
            }
        }

        static string Address(string line)
        {
            int start = line.IndexOf('<'), end = line.IndexOf('>');
            return start >= 0 && end > start ? line.Substring(start + 1, end - start - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
        }

        void Store(ReceivedMail mail)
        {
            Dictionary<string, string> headers = ParsePart(mail.Data, mail.Parts);
            string subject;
            mail.Subject = headers.TryGetValue("subject", out subject) ? DecodeWords(subject) : null;
            lock (messages)
            {
                messages.Add(mail);
                if (folder != null)
                    File.WriteAllText(Path.Combine(folder, messages.Count + ".eml"), mail.Data, Latin1);
                Monitor.PulseAll(messages);
            }
        }

        // Headers of the entity (lower-case names), its leaf parts appended to parts.
        static Dictionary<string, string> ParsePart(string entity, List<MailPart> parts)
        {
            int split = entity.IndexOf("\r\n\r\n");
            string head = split >= 0 ? entity.Substring(0, split) : entity;
            string body = split >= 0 ? entity.Substring(split + 4) : "";
            Dictionary<string, string> headers = new Dictionary<string, string>();
            foreach (string field in Regex.Split(head.Replace("\r\n ", " ").Replace("\r\n\t", " "), "\r\n"))
            {
                int colon = field.IndexOf(':');
                if (colon > 0)
                    headers[field.Substring(0, colon).Trim().ToLowerInvariant()] = field.Substring(colon + 1).Trim();
            }
            string type = headers.ContainsKey("content-type") ? headers["content-type"] : "text/plain";
            string boundary = Parameter(type, "boundary");
            if (type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) && boundary != null)
            {
                string[] sections = body.Split(new[] { "--" + boundary }, StringSplitOptions.None);
                for (int i = 1; i < sections.Length; i++)
                    if (!sections[i].StartsWith("--"))
                        ParsePart(sections[i].StartsWith("\r\n") ? sections[i].Substring(2) : sections[i], parts);
                return headers;
            }
            string encoding = headers.ContainsKey("content-transfer-encoding") ? headers["content-transfer-encoding"].ToLowerInvariant() : "7bit";
            if (body.EndsWith("\r\n"))
                body = body.Substring(0, body.Length - 2);
            MailPart part = new MailPart { ContentType = type.Split(';')[0].Trim() };
            if (encoding == "base64")
                part.Content = Convert.FromBase64String(Regex.Replace(body, "\\s", ""));
            else if (encoding == "quoted-printable")
                part.Content = QuotedPrintable(body);
            else
                part.Content = Latin1.GetBytes(body);
            string disposition;
            string name = headers.TryGetValue("content-disposition", out disposition) ? Parameter(disposition, "filename") : null;
            part.FileName = DecodeWords(name ?? Parameter(type, "name"));
            string charset = Parameter(type, "charset");
            part.Text = (charset != null ? Encoding.GetEncoding(charset) : Encoding.ASCII).GetString(part.Content).TrimStart('\uFEFF');
            parts.Add(part);
            return headers;
        }

        static string Parameter(string field, string name)
        {
            Match m = Regex.Match(field, ";\\s*" + name + "\\s*=\\s*(\"([^\"]*)\"|[^;\\s]+)", RegexOptions.IgnoreCase);
            return m.Success ? (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[1].Value) : null;
        }

        static byte[] QuotedPrintable(string text)
        {
            MemoryStream bytes = new MemoryStream();
            text = text.Replace("=\r\n", "");
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '=' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
                {
                    bytes.WriteByte(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                    bytes.WriteByte((byte)text[i]);
            }
            return bytes.ToArray();
        }

        // RFC 2047 encoded words (=?charset?B|Q?text?=) of a header value.
        static string DecodeWords(string value)
        {
            if (value == null)
                return null;
            return Regex.Replace(value.Replace("?= =?", "?==?"), "=\\?([^?]+)\\?([BbQq])\\?([^?]*)\\?=", m =>
            {
                byte[] raw = m.Groups[2].Value.ToUpperInvariant() == "B"
                    ? Convert.FromBase64String(m.Groups[3].Value)
                    : QuotedPrintable(m.Groups[3].Value.Replace('_', ' '));
                return Encoding.GetEncoding(m.Groups[1].Value).GetString(raw);
            });
        }

#if SMTP_RECEIVER_MAIN
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 587;
            string folder = args.Length > 1 ? args[1] : null;
            IPAddress address = args.Length > 2 ? IPAddress.Parse(args[2]) : IPAddress.Loopback;
            if (folder != null)
                Directory.CreateDirectory(folder);
            using (SmtpReceiver receiver = new SmtpReceiver(address, port, folder))
            {
                Console.WriteLine("SMTP receiver on " + address + ":" + port + (folder != null ? ", messages into " + folder : ""));
                for (int n = 1; ; n++)
                {
                    receiver.WaitForMessages(n, int.MaxValue);
                    ReceivedMail mail = receiver.Messages[n - 1];
                    Console.WriteLine(n + ": from " + mail.From + " to " + string.Join(", ", mail.To) + ", \"" + mail.Subject + "\", " + mail.Parts.Count + " part(s)");
                }
            }
        }
#endif
    }
}
