// Stand-in for the SimpleSQL plug-in's SimpleSQLManager: runs SQL on an SQLite file through sqlite-net-pcl.
using System;
using System.Collections.Generic;
using SQLite;

namespace SimpleSQL
{
    public class SimpleSQLManager : IDisposable
    {
        private SQLiteConnection m_connection;

        public SimpleSQLManager() {}

        public SimpleSQLManager(string dbPath)
        {
            Open(dbPath);
        }

        /// <summary>Opens (creating if absent) the database file at dbPath.</summary>
        public void Open(string dbPath)
        {
            Close();
            m_connection = new SQLiteConnection(dbPath);
        }

        public bool IsOpen { get { return m_connection != null; } }

        /// <summary>Rows of a SELECT; columns go to the properties of T with the same name.</summary>
        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            return m_connection.Query<T>(sql, args);
        }

        /// <summary>Runs one statement; returns the number of rows changed.</summary>
        public int Execute(string sql, params object[] args)
        {
            return m_connection.Execute(sql, args);
        }

        /// <summary>Runs a script of several ';'-separated statements in one transaction.</summary>
        public void ExecuteScript(string script)
        {
            m_connection.RunInTransaction(() =>
            {
                string error;
                int rc = (int)SQLitePCL.raw.sqlite3_exec(m_connection.Handle, script, out error);
                if (rc != SQLitePCL.raw.SQLITE_OK)
                {
                    throw SQLiteException.New((SQLite3.Result)rc, error);
                }
            });
        }

        public void Close()
        {
            if (m_connection != null)
            {
                m_connection.Close();
                m_connection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
