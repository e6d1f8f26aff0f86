using System;
using System.IO;
using SQLite;

namespace CalleZo
{
    /// <summary>
    /// The app's one SQLite connection, on a file in the app's files folder.
    /// </summary>
    public class DataBase
    {
        private static DataBase _instance;
        private static readonly object _lock = new object();

        public SQLiteConnection Conn { get; private set; }

        private DataBase()
        {
            string folder = Android.App.Application.Context.FilesDir.AbsolutePath;
            Conn = new SQLiteConnection(Path.Combine(folder, "CalleZo.db3"));
        }

        public static DataBase Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                        _instance = new DataBase();
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Empties every table made so far, keeping the tables.
        /// </summary>
        public void DeleteAllTables()
        {
            foreach (var table in Conn.TableMappings)
            {
                if (Conn.GetTableInfo(table.TableName).Count > 0)
                    Conn.DeleteAll(table);
            }
        }
    }
}
