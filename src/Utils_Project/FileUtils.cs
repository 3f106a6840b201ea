/*
 * Static helpers that read a whole text file into a string and write a string out as a file, using
 * the standard StreamReader and StreamWriter.
 */
using System;
using System.IO;
using UnityEngine;

namespace Utils_Project
{
    public class FileUtils
    {
        public static string ReadTextFile(string sFileName) //sFileName may be partial path and filename or just filename
        {
            // The exact name is tried first, then the same name with ".txt" appended, so "config"
            // finds "config.txt" when no "config" exists. If neither exists, or the reader can't
            // be opened, the method returns null.
            string sFilePathAndName = String.Empty;
            //try with supplied path & file name      
            if (File.Exists(sFileName))
            {
                sFilePathAndName = sFileName;
            }
            else //try with added extension
            {
                if (File.Exists((sFileName + ".txt")))
                {
                    sFilePathAndName = (sFileName + ".txt");
                }
                else //No existing file found
                {
                    return null;
                }
            }
            StreamReader theReader;
            try
            {
                theReader = new StreamReader(sFilePathAndName);
            }
            catch (Exception)
            {
                return null;
            }
            string sFileText = theReader.ReadToEnd();
            theReader.Close();
            return sFileText;
        }

        public static void WriteTextFile(string sFilePathAndName, string sTextContents)
        {
            // The StreamWriter constructor creates or overwrites the file. WriteLine appends a
            // line terminator, so text read back with ReadTextFile ends with an extra newline.
            var theWriter = new StreamWriter(sFilePathAndName);
            theWriter.WriteLine(sTextContents);
            theWriter.Flush();
            theWriter.Close();
        }
    }
}
