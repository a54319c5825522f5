/*
 * Keeps auto-completion values for form controls in autocompletion.xml, in the executable's
 * directory, grouped by application name and then form name. Every public call first reloads the
 * whole file through GetAllContent into a dictionary of application name to per-form entries.
 * SaveContent merges the new control values into that snapshot and writes the whole file again
 * from GenerateXml's output. GetControlContent returns one form's control-to-values map. No state
 * is held between calls, so each call sees the file as it is on disk at that moment.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Linq;

namespace SelfServiceComman
{

    /// <summary>
    /// One form's stored values; a list of these makes up one application's entry in the loaded
    /// dictionary.
    /// </summary>
    public class AutoCompletionContent
    {

        public System.String FormName = string.Empty;

        /// <summary>
        /// Maps a control name to its remembered values, kept in file order and with no repeats
        /// when added through SaveContent.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> ControlsWithContent = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();

        /// <summary>
        /// Parses the file as Applications/Application[Name]/Form[Name]/Content[Control, Text]; a
        /// later Application or Content with the same key replaces the earlier one.
        /// </summary>
        private static Dictionary<string, List<AutoCompletionContent>> GetAllContent()
        {
            var singlyAutoCompletionDictionary = new Dictionary<string, List<AutoCompletionContent>>();
            // Any failure, such as a missing file, a missing Name or Text attribute, or bad XML,
            // is swallowed and returns the applications completed before the failure, which may be
            // none.
            try
            {
                // With DTD processing prohibited, a document that declares a DTD fails to load and
                // so yields an empty result here.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };
                XElement autoCompletionDoc;
                using (var reader = XmlReader.Create(Path.Combine(SSCommanVariables.GetExeDirectory, "autocompletion.xml"), readerSettings))
                {
                    autoCompletionDoc = XElement.Load(reader);
                }
                foreach (var singlyApplicationsAutoCompletion in autoCompletionDoc.Elements("Application"))
                {
                    var singlyAutoCompletionDictionaryList = new List<AutoCompletionContent>();
                    var applicationName = singlyApplicationsAutoCompletion.Attribute("Name").Value;
                    foreach (var singlyFormsAutoCompletion in singlyApplicationsAutoCompletion.Elements("Form"))
                    {
                        var singlyAutoCompletionContent = new AutoCompletionContent();
                        singlyAutoCompletionContent.FormName = singlyFormsAutoCompletion.Attribute("Name").Value;
                        var controlsWithContent = new System.Collections.Generic.Dictionary<string,System.Collections.Generic.List<string>>();
                        foreach (var assignedContent in singlyFormsAutoCompletion.Elements("Content"))
                        {
                            // A Content without a Control attribute is stored under the
                            // empty-string key; Text "a<|>b<|><|>c" becomes ["a", "b", "c"]
                            // because empty pieces are dropped.
                            controlsWithContent[assignedContent.Attribute("Control") != null ? assignedContent.Attribute("Control").Value : string.Empty] =
                                assignedContent.Attribute("Text").Value.Split(new string[] { "<|>" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
                        }
                        singlyAutoCompletionContent.ControlsWithContent = controlsWithContent;
                        singlyAutoCompletionDictionaryList.Add(singlyAutoCompletionContent);
                    }
                    singlyAutoCompletionDictionary[applicationName] = singlyAutoCompletionDictionaryList;
                }
            }
            catch
            {
            }
            return singlyAutoCompletionDictionary;
        }

        /// <summary>
        /// Inverse of GetAllContent: each values list is joined with "&lt;|&gt;" into one Text
        /// attribute, so an empty-string value written here is gone after the next load.
        /// </summary>
        private static XElement GenerateXml(Dictionary<string, List<AutoCompletionContent>> autoCompletionContent)
        {
            var autoCompletionDoc = new XElement("Applications");
            foreach (var singlyApplicationContent in autoCompletionContent)
            {
                var singlyApplicationsAutoCompletion = new XElement("Application");
                singlyApplicationsAutoCompletion.Add(new XAttribute("Name", singlyApplicationContent.Key));
                foreach (var singlyAutoCompletionContent in singlyApplicationContent.Value)
                {
                    var singlyFormsAutoCompletion = new XElement("Form");
                    singlyFormsAutoCompletion.Add(new XAttribute("Name", singlyAutoCompletionContent.FormName));
                    foreach (var assignedContent in singlyAutoCompletionContent.ControlsWithContent)
                    {
                        var singlyAssignedContent = new XElement("Content");
                        singlyAssignedContent.Add(new XAttribute("Control", assignedContent.Key));
                        singlyAssignedContent.Add(new XAttribute("Text", string.Join("<|>", assignedContent.Value)));
                        singlyFormsAutoCompletion.Add(singlyAssignedContent);
                    }
                    singlyApplicationsAutoCompletion.Add(singlyFormsAutoCompletion);
                }
                autoCompletionDoc.Add(singlyApplicationsAutoCompletion);
            }
            return autoCompletionDoc;
        }

        /// <summary>
        /// Returns true and "Data has been saved" when the file is written; on an exception it
        /// returns false with the exception text, and the file is left as it was.
        /// </summary>
        public static bool SaveContent(string applicationName, string formName, System.Collections.Generic.Dictionary<string, string> controlsWithValue, out string message)
        {
            var isSucceed = false;
            message = string.Empty;
            try
            {
                isSucceed = true;
                // Because loading swallows errors, an unreadable file counts as empty, and the
                // write below replaces it with only the data loaded before the failure plus this
                // call's values.
                var allContent = GetAllContent();
                if (allContent.ContainsKey(applicationName))
                {
                    var contentForApplication = allContent[applicationName];
                    var tempAutoCompletionContent = new AutoCompletionContent();
                    if (contentForApplication.Any(o => o.FormName == formName))
                    {
                        // Single throws if the application lists two forms with this name; the
                        // catch turns that into a false result.
                        tempAutoCompletionContent = contentForApplication.Single(o => o.FormName == formName);
                        foreach (var singlyControlWithValue in controlsWithValue)
                        {
                            if (tempAutoCompletionContent.ControlsWithContent.ContainsKey(singlyControlWithValue.Key))
                            {
                                // List.Contains is ordinal and case-sensitive, so "abc" and "ABC"
                                // are both kept, while an exact repeat is skipped.
                                if (!tempAutoCompletionContent.ControlsWithContent[singlyControlWithValue.Key].Contains(singlyControlWithValue.Value))
                                {
                                    tempAutoCompletionContent.ControlsWithContent[singlyControlWithValue.Key].Add(singlyControlWithValue.Value);
                                }
                            }
                            else
                            {
                                tempAutoCompletionContent.ControlsWithContent[singlyControlWithValue.Key] = new List<string> { singlyControlWithValue.Value };
                            }
                        }
                    }
                    else
                    {
                        // A form seen for the first time gets one single-value list per control,
                        // taken as given from controlsWithValue.
                        tempAutoCompletionContent.FormName = formName;
                        foreach (var singlyControlWithValue in controlsWithValue)
                        {
                            tempAutoCompletionContent.ControlsWithContent[singlyControlWithValue.Key] = new List<string> { singlyControlWithValue.Value };
                        }
                        contentForApplication.Add(tempAutoCompletionContent);
                        allContent[applicationName] = contentForApplication;
                    }
                }
                else
                {
                    var tempAutoCompletionContent = new AutoCompletionContent();
                    tempAutoCompletionContent.FormName = formName;
                    foreach (var singlyControlWithValue in controlsWithValue)
                    {
                        tempAutoCompletionContent.ControlsWithContent.Add(singlyControlWithValue.Key, new List<string> { singlyControlWithValue.Value });
                    }
                    allContent[applicationName] = new List<AutoCompletionContent> { tempAutoCompletionContent };
                }
                // The whole document is rebuilt and written again, not appended, so the file
                // always holds the full merged snapshot.
                GenerateXml(allContent).Save(Path.Combine(SSCommanVariables.GetExeDirectory, "autocompletion.xml"));
                message = "Data has been saved";
            }
            catch (System.Exception ex)
            {
                isSucceed = false;
                message = ex.Message;
            }
            return isSucceed;
        }

        /// <summary>
        /// Returns an empty dictionary when the application or form is absent; unlike SaveContent
        /// it does not catch the exception Single throws on duplicate form names.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> GetControlContent(string applicationName, string formName)
        {
            var content = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            var allContent = GetAllContent();
            if (allContent.ContainsKey(applicationName))
            {
                var contentForApplication = allContent[applicationName];
                var tempAutoCompletionContent = new AutoCompletionContent();
                if (contentForApplication.Any(o => o.FormName == formName))
                {
                    tempAutoCompletionContent = contentForApplication.Single(o => o.FormName == formName);
                    // The returned map belongs to the freshly loaded snapshot, so changes a caller
                    // makes to it never reach the file unless saved through SaveContent.
                    content = tempAutoCompletionContent.ControlsWithContent;
                }
            }
            return content;
        }
    }

}
