/*
 * Starts the application through a single-instance controller and keeps user settings in one XML
 * file. LoadUserSettings sets up the user folder and preferences, then hands each named settings
 * category to the module registered for it. SaveUserSettings has every registered module write its
 * part into a new file, which replaces the old one only once it is fully written. The module list
 * ties each category name to its load and save methods, so a module is read and written only if it
 * has an entry there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Ralralin.Application_Forms;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.ViewForms;
using Ralralin.InOut;
using Ralralin.Pref;
using Ralralin.Services;
using Ralralin.Time_Events;

namespace Ralralin
{
    public static class Program
    {
        /// <summary>
        /// The running main form, set by SingleInstanceController.OnCreateMainForm.
        /// </summary>
        public static ICameraMixForm startup;

        private static string sSettingsFileName = "Settings.xml";
        private static string sSettingsCategory = "Settings";

        [STAThread]
        static void Main(string[] args)
        {
            new SingleInstanceController().Run(args);
        }

        /// <summary>
        /// File holding the settings each module saves with its static SaveSettings.
        /// </summary>
        public static string SettingsFileName
        {
            // Built from Preferences.UserFolderPath, so it points to the user folder only after
            // LoadUserSettings has set that path.
            get { return Preferences.UserFolderPath + Path.DirectorySeparatorChar + sSettingsFileName; }
        }

        /// <summary>
        /// The modules that save their settings: category name, LoadSettings, SaveSettings.
        /// </summary>
        static List<Tuple<string, Action<XmlReader>, Action<XmlWriter>>> SettingsModules
        {
            get
            {
                // A new list is built on each read, and LoadUserSettings matches by the first item
                // with Find, so if two entries shared a name only the first would ever be loaded.
                return new List<Tuple<string, Action<XmlReader>, Action<XmlWriter>>>
                {
                    Tuple.Create<string, Action<XmlReader>, Action<XmlWriter>>(CameraMixForm.XmlSettingsCategoryName, CameraMixForm.LoadSettings, CameraMixForm.SaveSettings),
                    Tuple.Create<string, Action<XmlReader>, Action<XmlWriter>>(CaptOptionsForm.XmlSettingsCategoryName, CaptOptionsForm.LoadSettings, CaptOptionsForm.SaveSettings),
                    Tuple.Create<string, Action<XmlReader>, Action<XmlWriter>>(ServerForm.XmlSettingsCategoryName, ServerForm.LoadSettings, ServerForm.SaveSettings),
                    Tuple.Create<string, Action<XmlReader>, Action<XmlWriter>>(TimeEventsWindow.XmlSettingsCategoryName, TimeEventsWindow.LoadSettings, TimeEventsWindow.SaveSettings),
                    Tuple.Create<string, Action<XmlReader>, Action<XmlWriter>>(ImportMoviesForm.XmlSettingsCategoryName, ImportMoviesForm.LoadSettings, ImportMoviesForm.SaveSettings),
                    Tuple.Create<string, Action<XmlReader>, Action<XmlWriter>>(RTTracking2DSettings.XmlSettingsCategoryName, RTTracking2DSettings.LoadSettings, RTTracking2DSettings.SaveSettings),
                    Tuple.Create<string, Action<XmlReader>, Action<XmlWriter>>(ProjectorCalibForm.CategoryName, ProjectorCalibForm.LoadSettings, ProjectorCalibForm.SaveSettings),
                    Tuple.Create<string, Action<XmlReader>, Action<XmlWriter>>(SupportForm.XmlSettingsCategoryName, SupportForm.LoadSettings, SupportForm.SaveSettings),
                };
            }
        }

        /// <summary>
        /// Start-up: the user folder, the preferences, then the modules' settings.
        /// </summary>
        public static void LoadUserSettings()
        {
            Preferences.UserFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Utilities.GetProductName());
            // Does nothing if the folder already exists, and ensures the folder is there for the
            // settings file later written into it.
            Directory.CreateDirectory(Preferences.UserFolderPath);
            Preferences.GetPreferences();

            // With no settings file yet, no module's LoadSettings is called.
            if (!File.Exists(SettingsFileName))
                return;
            List<Tuple<string, Action<XmlReader>, Action<XmlWriter>>> modules = SettingsModules;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            // A malformed file ends reading at the fault, the exception is swallowed, and
            // categories read before it stay loaded.
            try
            {
                using (XmlReader reader = XmlReader.Create(SettingsFileName, settings))
                {
                    while (reader.Read())
                    {
                        // Finds SettingsCategory elements at any depth, not only directly under
                        // the root.
                        if (reader.NodeType != XmlNodeType.Element || !reader.Name.Equals("SettingsCategory"))
                            continue;
                        string category = reader.GetAttribute("name");
                        Tuple<string, Action<XmlReader>, Action<XmlWriter>> module = modules.Find(m => m.Item1.Equals(category));
                        // An empty category element has no content to pass on, so neither the
                        // module nor the unknown-category reader is called.
                        if (reader.IsEmptyElement)
                            continue;
                        // The handler gets the reader on the category's start element and is left
                        // to read through its content, so the loop resumes after it.
                        if (module != null)
                            module.Item2(reader);
                        else
                            XmlUtilities.ReadUnknownElementCategory(reader);
                    }
                }
            }
            catch (XmlException) { }
        }

        /// <summary>
        /// On exit: every module's settings into the settings file (the previous file stays if writing fails).
        /// </summary>
        public static void SaveUserSettings()
        {
            // Null until LoadUserSettings sets it, in which case there is no folder to write to.
            if (Preferences.UserFolderPath == null)
                return;
            // Writing to a side file first means that a failure partway through leaves the
            // previous settings file untouched.
            string newFileName = SettingsFileName + ".new";
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            try
            {
                using (XmlWriter writer = XmlWriter.Create(newFileName, settings))
                {
                    writer.WriteComment("Settings file for " + Utilities.GetProductName());
                    writer.WriteStartElement(sSettingsCategory);
                    foreach (Tuple<string, Action<XmlReader>, Action<XmlWriter>> module in SettingsModules)
                        module.Item3(writer);
                    writer.WriteEndElement();
                }
                // File.Move throws if the target exists, hence the delete first; between the two
                // calls no settings file exists.
                if (File.Exists(SettingsFileName))
                    File.Delete(SettingsFileName);
                File.Move(newFileName, SettingsFileName);
            }
            catch (Exception)
            {
                // Any failure, including one inside a module's SaveSettings, removes the partial
                // new file.
                if (File.Exists(newFileName))
                    File.Delete(newFileName);
            }
        }
    }
}
