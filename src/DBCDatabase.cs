using System;
using System.ComponentModel;

namespace SelveDor
{
    /// <summary>
    /// A database read from a .dbc file. Its work is not written yet.
    /// </summary>
    public class DBCDatabase
    {
        public static Database Load(string filePath, BackgroundWorker worker) { throw new NotImplementedException(); }
    }
}
