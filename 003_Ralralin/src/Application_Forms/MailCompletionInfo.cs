using System;

using System.Net.Mail;

namespace Ralralin.Application_Forms
{
    /// <summary>
    /// Informations sur le contenu du mail envoyé
    /// </summary>
    public class MailCompletionInfo
    {
        /// <summary>
        /// Sujet du mail
        /// </summary>
        public String Subject;
        /// <summary>
        /// Expéditeur du mail
        /// </summary>
        public MailAddress From;
        /// <summary>
        /// Collection des fichiers attachés au mail
        /// </summary>
        public AttachmentCollection Attachments;
        /// <summary>
        /// Unique fichier attaché au mail
        /// </summary>
        public Attachment Attachment;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="from">Adresse de l'expéditeur du mail</param>
        /// <param name="subject">Sujet du mail</param>
        /// <param name="attachment">Fichier attaché au mail</param>
        public MailCompletionInfo(MailAddress from, string subject, Attachment attachment)
        {
            From = from;
            Subject = subject;
            // Only the single attachment is set; Attachments stays null with this constructor.
            Attachment = attachment;
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="from">Adresse de l'expéditeur du mail</param>
        /// <param name="subject">Sujet du mail</param>
        /// <param name="attachments">Collection des fichiers attachés au mail</param>
        public MailCompletionInfo(MailAddress from, string subject, AttachmentCollection attachments)
        {
            From = from;
            Subject = subject;
            // Only the collection is set; Attachment stays null with this constructor, so readers
            // must check both fields.
            Attachments = attachments;
        }
    }
}
