/*
 * Exposes the culture of StringTable as a static property that raises a parameterless static event
 * after each assignment, and lists the cultures that have localized resources. Cultures always
 * starts with "en", then scans each subfolder of the executing assembly's folder. A subfolder is
 * added when its name parses as a culture and it holds a file named exactly
 * "GarnoTix.resources.dll".
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

namespace de.belderio.Resources
{
    public class StringTableManager
    {
        public delegate void CultureChangedEventHandler();

        private static event CultureChangedEventHandler _CultureChanged;

        public static event CultureChangedEventHandler CultureChanged
        {
            add { StringTableManager._CultureChanged += value; }
            remove { StringTableManager._CultureChanged -= value; }
        }

        public static CultureInfo Culture
        {
            get { return StringTable.Culture; }
            set
            {
                StringTable.Culture = value;
                // The check is needed because raising an event with no subscribers would throw;
                // handlers run synchronously after StringTable already uses the new culture, even
                // if the value did not change.
                if (_CultureChanged != null)
                    StringTableManager._CultureChanged();
            }
        }

        public static CultureInfo[] Cultures
        {
            get
            {
                ArrayList cultures = new ArrayList();

                CultureInfo tmpCulture = new CultureInfo("en");
                string baseName = StringTable.ResourceManager.BaseName;
                // Added unconditionally, so the array is never empty; an "en" folder with the
                // resource file makes "en" appear twice.
                cultures.Add(tmpCulture);

                string assemblyFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string[] directories = Directory.GetDirectories(assemblyFilePath);
                foreach (string directory in directories)
                {
                    string directoryName = Path.GetFileName(directory);

                    try
                    {
                        // A folder whose name is not a culture name throws here and is skipped by
                        // the catches below.
                        tmpCulture = new CultureInfo(directoryName);

                        string[] files = Directory.GetFiles(directory);
                        foreach (string file in files)
                        {
                            string fileName = Path.GetFileName(file);
                            if (fileName == "GarnoTix.resources.dll")
                                cultures.Add(tmpCulture);
                        }
                    }
                    catch (ArgumentNullException) { }
                    catch (CultureNotFoundException) { }
                }

                // The typed overload of ToArray is what makes the cast to CultureInfo[] valid.
                return (CultureInfo[])cultures.ToArray(typeof(CultureInfo));
            }
        }
    }
}
