/*
 * Models a database file as its path plus a separator string. The separator is used for two
 * things: taking the file name from the path, and cutting string paths into segments. The
 * string-path and parent-plus-field overloads of getFieldProperties and getExpandableFields all
 * turn their input into a string array and pass it to the abstract array overloads. A subclass
 * implements those array overloads along with the CAN message lookups, so the base class does no
 * lookups itself. PathSeparator can be changed at any time, and the new value applies to every
 * later FileName, Extension or path split.
 */
using System;
using System.Collections.Generic;

namespace SelveDor
{
    public abstract class Database
    {
        protected string filename = null;
        /// <summary>
        /// Defaults to a single backslash. If a caller passes a path built with another separator,
        /// the whole path is read as one segment.
        /// </summary>
        protected string pathSeparator = "\\";

        public Database(string _filename)
        {
            this.filename = _filename;
        }

        public string PathSeparator
        {
            get
            {
                return this.pathSeparator;
            }
            set
            {
                this.pathSeparator = value;
            }
        }
        public string FilePath
        {
            get
            {
                return this.filename;
            }
        }
        public string Extension
        {
            get
            {
                // The first '.' is used, so "a.b.kdf" yields ".b.kdf". A name with no dot reports
                // ".KDF", and no name at all reports null, as FileName does.
                if (FileName == null) { return null; }
                int index = FileName.IndexOf('.');
                if (index < 0)
                {
                    return ".KDF";
                }
                return FileName.Substring(index);
            }
        }
        public string FileName
        {
            get
            {
                if (filename == null)
                {
                    return null;
                }
                // The name is the last piece after splitting on the separator. For example,
                // "C:\\logs\\bus.kdf" yields "bus.kdf". A path that ends in the separator yields
                // an empty name.
                string[] filenames = filename.Split(new string[] { PathSeparator }, StringSplitOptions.None);
                return filenames[filenames.Length - 1];
            }
        }
        public abstract DatabaseFileType GetFileType();


        public abstract bool getFieldProperties(string[] path, out List<string> headers, out List<DatabaseValueParser> parsers, out List<List<string>> properties, out List<List<string>> comments);
        /// <summary>
        /// The out lists are created before the null check, so callers get empty, non-null lists
        /// even when the result is false. The field is added as the last segment, so parentPath
        /// {"A","B"} with field "C" becomes {"A","B","C"}.
        /// </summary>
        public bool getFieldProperties(string[] parentPath, string field, out List<string> headers, out List<DatabaseValueParser> parsers, out List<List<string>> properties, out List<List<string>> comments)
        {
            headers = new List<string>();
            properties = new List<List<string>>();
            comments = new List<List<string>>();
            parsers = new List<DatabaseValueParser>();
            if (parentPath == null)
            {
                return false;
            }
            string[] path = new string[parentPath.Length + 1];
            for (int i = 0; i < parentPath.Length; i++)
            {
                path[i] = parentPath[i];
            }
            path[parentPath.Length] = field;
            return getFieldProperties(path, out headers, out parsers, out properties, out comments);
        }
        public bool getFieldProperties(string path, out List<string> headers, out List<DatabaseValueParser> parsers, out List<List<string>> properties, out List<List<string>> comments)
        {
            headers = new List<string>();
            properties = new List<List<string>>();
            comments = new List<List<string>>();
            parsers = new List<DatabaseValueParser>();
            if (path == null || pathSeparator == null)
            {
                return false;
            }
            // Empty entries are removed, so leading, trailing or doubled separators are ignored.
            // For example, "\\A\\\\B\\" becomes {"A","B"}.
            return getFieldProperties(path.Split(new string[] { pathSeparator }, StringSplitOptions.RemoveEmptyEntries), out headers, out parsers, out properties, out comments);
        }

        public abstract string[] getExpandableFields(string[] path);
        public string[] getExpandableFields(string parentPath, string field)
        {
            // A null parentPath joins as an empty string. So (null, "X") becomes "\\X", which the
            // string overload splits to {"X"}.
            return getExpandableFields(parentPath + PathSeparator + field);
        }
        public string[] getExpandableFields(string path)
        {
            if (path == null || pathSeparator == null)
            {
                // Returns an empty array rather than null, so callers can enumerate the result
                // without checking.
                return new string[0];
            }
            return getExpandableFields(path.Split(new string[] { pathSeparator }, StringSplitOptions.RemoveEmptyEntries));
        }

        public abstract bool isMultiplexed(ulong msgCANID);
        public abstract List<Signal> getSignals(ulong msgCANID);
        public abstract List<Signal> getMultiplexerSignals(ulong msgCANID, string data);
        public abstract string[] getReferencePath(string path, string propertyName, int index);
        public abstract bool isMessageValid(ulong msgCANID);
        public abstract string getMessageName(ulong msgCANID);
    }
}
