/*
 * Copies every row of the EMAIL_ADDRESSES table in the database file into a CSV file, one line per
 * row holding address, first name and last name in that order. The constructor only stores the two
 * paths, and Export streams each row straight from the reader to the file, so no rows are held in
 * memory.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Text;
using EmailAddressImporter.Properties;

namespace EmailAddressImporter.Exporting
{
    sealed class EmailAddressExporter
    {
        readonly string sitesMdbFilePath;
        readonly string csvFilePath;
        
        public EmailAddressExporter(string sitesMdbFilePath, string csvFilePath)
        {
            // Empty strings are rejected as well and are reported as ArgumentNullException, the
            // same as null.
            if (string.IsNullOrEmpty(sitesMdbFilePath)) 
                throw new ArgumentNullException("sitesMdbFilePath");
            if (string.IsNullOrEmpty(csvFilePath)) 
                throw new ArgumentNullException("csvFilePath");

            this.sitesMdbFilePath = sitesMdbFilePath;
            this.csvFilePath = csvFilePath;
        }
        
        public void Export()
        {
            // The path is placed into the configured format string, which is the same one the
            // importer uses.
            var connectionString = string.Format(Settings.Default.SitesMdbConnectionFormatString, sitesMdbFilePath);
            using (var connection = new OleDbConnection(connectionString))
            {
                using (var command = new OleDbCommand("SELECT * FROM EMAIL_ADDRESSES", connection))
                {
                    connection.Open();
                    using (var dataReader = command.ExecuteReader())
                    {
                        // The file is created only after the query has succeeded, and File.Create
                        // replaces any existing file; ASCII encoding writes non-ASCII characters
                        // as '?'.
                        using (var streamWriter = new StreamWriter(File.Create(csvFilePath), Encoding.ASCII))
                        {
                            while (dataReader.Read())
                            {
                                // A null column value becomes an empty field, because
                                // Convert.ToString returns an empty string for DBNull.
                                var email = Convert.ToString(dataReader["ADDRESS"]);
                                var firstName = Convert.ToString(dataReader["FIRSTNAME"]);
                                var lastName = Convert.ToString(dataReader["LASTNAME"]);

                                var line = string.Join(",", new string[] {email, firstName, lastName});
                                streamWriter.WriteLine(line);
                            }
                        }
                    }
                }
            }
        }
    }
}
