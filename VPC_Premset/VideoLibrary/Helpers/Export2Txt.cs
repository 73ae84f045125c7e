/*
 * Appends text to a file, creates its folder when needed, and reports success as a bool instead of
 * throwing. WriteHeader and WriteLine end the text with a newline and Write does not; all of them
 * go through WriteItem, which opens and closes the file on each call.
 */
using System;
using System.Text;
using System.IO;

namespace de.belderio.VideoLibrary.Helpers {
    public class Export2Txt {
        public static bool WriteHeader(String fileName, String header) {
            return WriteLine(fileName, header);
        }
        public static bool WriteLine(String fileName, String line) {
            return WriteItem(fileName, line, true);
        }

        public static bool Write(String fileName, String line) {
            return WriteItem(fileName, line, false);
        }
        
        public static bool WriteItem(String fileName, String line, bool newLine) {
            try {
                // A bare file name has an empty directory part, so folder creation is skipped for
                // it.
                if (Path.GetDirectoryName(fileName) != "") Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                // Append creates the file if it is missing and adds to its end. FileShare.None
                // makes a second open at the same time fail, and that failure lands in the catch.
                FileStream fs = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.None);
                if (fs != null) {
                    // Text is written as single-byte Latin-1.
                    StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("ISO-8859-1"));
                    if (newLine) {
                        sw.WriteLine(line);
                    } else {
                        sw.Write(line);
                    }
                    sw.Flush();
                    sw.Close();
                    fs.Close();
                    return true;
                }
            } catch (Exception) {

            }
            // Reached when any step above throws.
            return false;
        }
    }
}
