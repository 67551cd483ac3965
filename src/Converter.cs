using System.Text.RegularExpressions;
using System.IO;
using System;

namespace SelveDor {
    public class Converter {
        private StreamWriter sw;
        private StreamReader sr;
        private string line;

        private int beginDef;
        private int endDef;
        private int lineCounter;

        private string errorString;

        public int LineCounter { get { return lineCounter; } }
        public string ErrorString { get { return errorString; } }

        /// <summary>
        /// Genereic converter object.  One instance can convert multiple files.
        /// </summary>
        public Converter() {
            line = "";
            //used for tracking where the definitions begin and end.
            beginDef = 0;
            endDef = 0;
            lineCounter = 0;
        }
        /// <summary>
        /// Takes a file and creates an XML file for the GalteMex Monitor to read.
        /// </summary>
        /// <param name="filename">Target filename / original filename</param>
        /// <param name="outfilename">Output filename of the XML file</param>
        /// <returns>True if the file was completed with no errors.
        /// False if there was an error encountered.</returns>
        public bool beginConversion(string filename, string outfilename) {
            beginDef = 0;
            endDef = 0;
            lineCounter = 0;
            sr = new StreamReader(filename);
            sw = new StreamWriter(outfilename);
            Header();

            //start going through the file line for line.
            while ((line = sr.ReadLine()) != null) {
                lineCounter++;
                //Remove white space from the beginning so the check for the begining
                //  of definition lines will work properly.
                line = line.TrimStart();
                //Ignore lines that are all blank or that are comments
                if (!string.IsNullOrEmpty(line) && line[0] != ';') {
                    if (line[0] == '[') {
                        //make sure the line's format is correct
                        if (line.IndexOf("]") <= 0) {
                            errorString = "Missing ] at end of line";
                            sr.Close();
                            sw.Close();
                            return false;
                        }
                        //check flag for a new check.
                        if (beginDef != 0) {
                            sw.WriteLine("\t</definitions>");
                            endDef = 1;
                            beginDef = 0;
                        }
                        //collect the device name for the setup.
                        if (line.CompareTo("[Device Name]") == 0) {
                            // Blank and ';' lines between the header and its value are skipped,
                            // indented ones too. The value must contain '=', because only the text
                            // after the first '=' is written.
                            do {
                                line = sr.ReadLine();
                                if (line != null) {
                                    lineCounter++;
                                    line = line.TrimStart();
                                }
                            } while (line != null && (line.Length == 0 || line[0] == ';'));
                            if (line == null || !line.Contains("=")) {
                                errorString = "Device name line missing or has no =.";
                                sr.Close();
                                sw.Close();
                                return false;
                            }
                            string[] data = line.Split(new char[] { '=' }, 2);
                            sw.WriteLine("\t<header>");
                            sw.WriteLine("\t\t<devicename>" +
                                data[1].Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                                + "</devicename>");
                            sw.WriteLine("\t</header>");
                            sw.WriteLine("");
                        }//parse an S section into an <s>
                            else if (line[1] == 'S' && !ConvertSection())
                            {
                                //close the streams and return false
                                sr.Close();
                                sw.Close();
                                return false;
                            }
                    }
                    else if (line[0] == '$') {
                        // The definitions element is opened once, at the first definition after
                        // the start or after any bracketed header.
                        if (beginDef == 0) {
                            sw.WriteLine("\t<definitions>");
                            beginDef = 1;
                        }
                        if (!ConvertDefinition(line)) {
                            //close the streams and return false
                            sr.Close();
                            sw.Close();
                            return false;
                        }
                    }
                    else {
                        //catch definition errors
                        errorString = "Invalid statement.";
                        //close the streams and return false
                        sr.Close();
                        sw.Close();
                        return false;
                    }
                }//end if line != blank or comment
            }//end file
            //add the closing def_file bracket and close the steams.
            Footer();
            sr.Close();
            sw.Close();
            return true;
        }
        private void Header() {
            sw.WriteLine("<?xml version=\"1.0\"?>");
            sw.WriteLine("");
            sw.WriteLine("<def_file>");
            sw.WriteLine("");
        }
        private void Footer() {
            //close the definitions element if one is still open
            if (beginDef != 0) {
                sw.WriteLine("\t</definitions>");
            }
            sw.WriteLine("</def_file>");
        }
        /// <summary>
        /// Converts a "S" section in the icom text file into XML.  
        /// Precondition:  The current line begins with '[' and ends with ']'.
        /// </summary>
        /// <returns>True if there was no error; false if there was an error.</returns>
        private bool ConvertSection() {
            string[] kvpair;
            bool started = false;
            // Only a section header of the form [S<digits>] is accepted here, so any other
            // bracketed name after the tables start is rejected with an error.
            string sRegex = @"^[[]S[0-9]+[]]$";
            string hexRegex = @"^([A-Fa-f0-9xX]{2})$";
            sw.WriteLine("\t<tables>");
            string next;
            // This loop consumes every remaining line of the file, so a [Sn] section must come
            // after all $ definitions and the [Device Name] block. The first pass sees the header
            // line the caller already counted, so lineCounter is only bumped once started is set.
            do {
                if (started) {
                    lineCounter++;
                }
                //Remove white space from the beginning, as the main loop does.
                line = line.TrimStart();
                if (!string.IsNullOrEmpty(line) && line[0] != ';') {
                    if (line[0] == '[') {
                        if (!Regex.IsMatch(line, sRegex)) {
                            errorString = "Table is not in a valid format.";
                            return false;
                        }
                        if (started) {
                            sw.WriteLine("\t\t</table>");
                        }
                        else {
                            started = true;
                        }
                        sw.WriteLine("\t\t<table index=\"" + line.Substring(1, line.Length - 2) + "\">");
                    }
                    else if (line[0] == '$') {
                        // '&', '<' and '>' are escaped in table strings, as in pretext and posttext.
                        line = line.Substring(1, line.Length - 1);
                        if (!line.Contains("=")) {
                            //catch table definition errors
                            errorString = "No = within the line.";
                            return false;
                        }
                        kvpair = line.Split(new char[] { '=' }, 2);
                        if (!Regex.IsMatch(kvpair[0], hexRegex)) {
                            errorString = "Invalid hex byte format.";
                            return false;
                        }
                        // Lowercase x becomes uppercase X, so "0x" is written as "0X". Definition
                        // bytes follow the same rule for the hex format.
                        kvpair[0] = kvpair[0].Replace('x', 'X');
                        sw.WriteLine("\t\t\t<string val=\"" + kvpair[0] + "\">" +
                            kvpair[1].Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                            + "</string>");
                    }
                    else {
                        //catch table definition errors
                        errorString = "Invalid statement.";
                        return false;
                    }
                }//end non blank / comment
                line = next = sr.ReadLine();
            } while (next != null);
            // The closing tags are written after the reader returns null, so the last table is
            // closed exactly once.
            sw.WriteLine("\t\t</table>");
            sw.WriteLine("\t</tables>");
            return true;
        }
        ///<summary>
        ///Converts the definition string into the respective XML components.
        ///</summary> 
        ///<param name="definitionLine">The definition to be converted into XML.  
        ///  Must be in icom format, beginning with the '$'.</param>
        private bool ConvertDefinition(string definitionLine) {
            string[] kvpair, forms, form1, form2;
            string holder;//holds pretext temporarily
            int multForms = 1;
            // A key is an optional offset prefix of a sign, one digit 1-9 and 't', such as "+2t",
            // followed by one or more bytes. Each byte is either 8 binary digits ending in 'b' or
            // 2 hex digits ending in 'h', and x/X marks a digit that is not compared.
            string regex = @"^(([+-]{1}[1-9]{1}t)?(([01xX]{8}b)|([A-Fa-f0-9xX]{2}h))+)$";
            //remove the '$'
            definitionLine = definitionLine.Substring(1);
            //try to split the line into a key / value pair.
            if (!definitionLine.Contains("=")) {
                //catch definition errors
                errorString = "No = in the line.  Definition not assigned.";
                return false;
            }
            kvpair = definitionLine.Split(new char[] { '=' }, 2);
            if (!string.IsNullOrEmpty(kvpair[0])) {
                // Spaces are removed before matching, so "+1t 12h 0x0101xxb" validates as
                // "+1t12h0x0101xxb".
                kvpair[0] = kvpair[0].Replace(" ", "").Trim();
                if (!Regex.IsMatch(kvpair[0], regex)) {
                    //catch definition errors
                    errorString = "Definition is defined by invalid bytes.";
                    return false;
                }
                // Splitting on each 'h', and on a 'b' only after eight binary digits, leaves "+1t12",
                // "0x0101xx" and an empty last entry, which is skipped below. The offset prefix is
                // always three characters, so Substring(3) leaves "12".
                string[] bytes = Regex.Split(kvpair[0], "h|(?<=[01xX]{8})b");
                //Remove the +1t,-2t type message from the first byte
                if (bytes[0].Contains("+") || bytes[0].Contains("-")) {
                    bytes[0] = bytes[0].Substring(3);
                }
                sw.WriteLine("\t\t<definition>");
                sw.WriteLine("\t\t\t<define>");
                for (int i = 0; i < bytes.Length; i++) {
                    if (bytes[i].Length == 2) {
                        bytes[i] = bytes[i].Replace('x', 'X').ToUpper();
                        sw.WriteLine("\t\t\t\t<val base=\"HEX\">" + bytes[i] + "</val>");
                    }
                    else if (bytes[i].Length == 8) {
                        // In binary patterns the don't-care mark is lowercase x, but in hex
                        // patterns it is uppercase X.
                        bytes[i] = bytes[i].Replace('X', 'x');
                        sw.WriteLine("\t\t\t\t<val base=\"BIN\">" + bytes[i] + "</val>");
                    }
                }
            }
            else {
                // An empty key still produces a definition with an empty define block.
                sw.WriteLine("\t\t<definition>");
                sw.WriteLine("\t\t\t<define>");
            }
            sw.WriteLine("\t\t\t</define>");
            //definition data is done, now to check the forms.
            if (kvpair[1].Contains(",,")) {
                multForms = 2;
            }
            forms = kvpair[1].Split(new string[] { ",," }, StringSplitOptions.None);
            form1 = forms[0].Split(new string[] { "%(" }, StringSplitOptions.None);
            sw.WriteLine("\t\t\t<form1>");
            holder = form1[0];
            // Each "%(" starts an item. The text before it becomes that item's pretext, and the
            // text after its ')' carries forward as the next pretext, or as the posttext for the
            // last item. For example "A%(u,d1)B%(u,d2)C" gives item d1 with pretext A, item d2
            // with pretext B, and posttext C.
            for (int i = 1; i < form1.Length; i++) {
                sw.WriteLine("\t\t\t\t<item>");
                // Split with a limit of 2 keeps any later ')' inside the following text. An item
                // with no ')' leaves items[1] missing and is an error.
                string[] items = form1[i].Split(new char[] { ')' }, 2);
                if (items.Length < 2) {
                    errorString = "Missing ) at end of item.";
                    return false;
                }
                if (!ConvertItem(items[0])) {
                    return false;
                }
                if (!string.IsNullOrEmpty(holder)) {
                    sw.WriteLine("\t\t\t\t\t<pretext>" +
                        holder.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                        + "</pretext>");
                }
                holder = items[1];
                sw.WriteLine("\t\t\t\t</item>");
            }//end for loop for form 1
            sw.WriteLine("\t\t\t\t<posttext>" +
                holder.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                + "</posttext>");
            if (multForms == 1) {
                sw.WriteLine("\t\t\t</form1>");
                sw.WriteLine("\t\t\t<multiform>false</multiform>");
                sw.WriteLine("\t\t</definition>");
                sw.WriteLine("");
                return true;
            }
            else if (multForms == 2) {
                sw.WriteLine("\t\t\t</form1>");
                //if we have multiple forms indicate it and start form2
                sw.WriteLine("\t\t\t<multiform>true</multiform>");
                sw.WriteLine("\t\t\t<form2>");
            }
            //deals with null form2 statements
            if (!string.IsNullOrEmpty(forms[1])) {
                form2 = forms[1].Split(
                        new string[] { "%(" },
                        StringSplitOptions.None);
                holder = form2[0];
                for (int i = 1; i < form2.Length; i++) {
                    sw.WriteLine("\t\t\t\t<item>");
                    string[] items = form2[i].Split(new char[] { ')' }, 2);
                    if (items.Length < 2) {
                        errorString = "Missing ) at end of item.";
                        return false;
                    }
                    if (!ConvertItem(items[0])) {
                        return false;
                    }
                    if (!string.IsNullOrEmpty(holder)) {
                        sw.WriteLine("\t\t\t\t\t<pretext>" +
                            holder.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                            + "</pretext>");
                    }
                    holder = items[1];
                    sw.WriteLine("\t\t\t\t</item>");
                }//end for loop for form 2
            }
            else {
                holder = String.Empty;
            }
            sw.WriteLine("\t\t\t\t<posttext>" +
                holder.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                + "</posttext>");
            sw.WriteLine("\t\t\t</form2>");
            sw.WriteLine("\t\t</definition>");
            sw.WriteLine("");
            return true;
        }//end ConvertDefinition function
        /// <summary>
        /// Takes a definition item, converts it to xml and writes it to the writer.
        /// </summary>
        /// <param name="item">A definition item in icom language,
        /// defined in the beginning of the document</param>
        /// <returns>True if the item was converted, false if an error occurred.</returns>
        private bool ConvertItem(string item) {
            int numZeros = 0;//numer of leading 0s for interpreting 00019 as 19
            char type = 'u';//unsigned integer, default of icom
            int width = 0;//width of item in bytes, 0 for section pointer
            string[] args, byteC, argA, argB;
            // An item is either S<n>, a section pointer whose number goes into the width field, or
            // an optional width in bytes plus one of the type letters d u b x X c. This is
            // followed by ",d<byte>", an optional "b<bit 0-7>", and an optional "-d<byte>[b<bit>]"
            // end position. For example "05u,d2b3-d4".
            string regex = @"^((S[0-9]+)|([0-9]*[dubxXc])),d[0-9]+(b[0-7])?(-d[0-9]+(b[0-7])?)?$";
            if (!Regex.IsMatch(item, regex)) {
                errorString = "Invalid item format.";
                return false;
            }
            args = item.Split(new char[] { ',' },
                StringSplitOptions.RemoveEmptyEntries);
            //start collecting data
            if (args[0][0] == 'S') {
                type = 'S';
                width = Convert.ToInt32(args[0].Substring(1));
            }
            else {
                string temp = args[0].Substring(0, args[0].Length - 1);
                //how many leading zeros to throw out
                for (int i = 0; i < args[0].Length - 1 && args[0][i] == '0'; i++) {
                    if (args[0][i] == '0') {
                        numZeros++;
                    }
                }
                type = args[0][args[0].Length - 1];//data type
                if (!string.IsNullOrEmpty(temp)) {
                    // With no width digits, the width stays 0.
                    width = Convert.ToInt32(temp);//data width
                }
            }
            //write width to file
            sw.WriteLine("\t\t\t\t\t<width zeroes=\"" + numZeros + "\" type=\""
                + type + "\">" + width + "</width>");
            //write the arguments from the line
            sw.WriteLine("\t\t\t\t\t<arguments>");
            byteC = args[1].Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            // "d2b3" split on 'd' and 'b' gives ["2","3"], the byte and the bit. Without a bit
            // part, only the byte is written.
            argA = byteC[0].Split(new char[] { 'd', 'b' }, StringSplitOptions.RemoveEmptyEntries);
            sw.WriteLine("\t\t\t\t\t\t<bytea>" + argA[0] + "</bytea>");
            if (argA.Length == 2) {
                sw.WriteLine("\t\t\t\t\t\t<bita>" + argA[1] + "</bita>");
            }
            if (byteC.Length == 2) {
                argB = byteC[1].Split(new char[] { 'd', 'b' }, StringSplitOptions.RemoveEmptyEntries);
                sw.WriteLine("\t\t\t\t\t\t<byteb>" + argB[0] + "</byteb>");
                if (argB.Length == 2) {
                    sw.WriteLine("\t\t\t\t\t\t<bitb>" + argB[1] + "</bitb>");
                }
            }
            sw.WriteLine("\t\t\t\t\t</arguments>");
            return true;
        }//end ConvertItem
    }
}//end namespace
