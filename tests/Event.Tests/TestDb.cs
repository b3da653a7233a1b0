using System;
using System.Configuration;
using System.IO;
using System.Xml;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using MySqlConnector;

namespace Event.Tests
{
    /// <summary>
    /// Inserts the rows that screens outside this library write (users, event users, tokens,
    /// guests' replies), straight into MariaDB with parameters, and reads a value back where no
    /// library method does; reads the JSON and XML the library answers.
    /// </summary>
    public static class TestDb
    {
        public static object Scalar(string vSql, params object[] vArgs)
        {
            using (MySqlConnection oConn = new MySqlConnection(ConfigurationManager.AppSettings["MariaDB"]))
            {
                oConn.Open();
                MySqlCommand oCmd = new MySqlCommand(vSql, oConn);
                for (int i = 0; i < vArgs.Length; i++)
                {
                    oCmd.Parameters.AddWithValue("@p" + i, vArgs[i]);
                }
                return oCmd.ExecuteScalar();
            }
        }

        /// <summary>Runs an insert and answers the new row's id.</summary>
        public static int Insert(string vSql, params object[] vArgs)
        {
            return Convert.ToInt32(Scalar(vSql + "; SELECT LAST_INSERT_ID();", vArgs));
        }

        public static string Text(string vSql, params object[] vArgs)
        {
            return Convert.ToString(Scalar(vSql, vArgs));
        }

        public static JsonObject Parse(string vJson)
        {
            return JsonConvert.Import<JsonObject>(vJson);
        }

        public static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        }

        public static XmlDocument Load(string vPath)
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(vPath);
            return oDoc;
        }

        public static string Unique(string vPrefix)
        {
            return vPrefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
