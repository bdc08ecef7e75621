/*
 * Inserts each address of a collection into the EMAIL_ADDRESSES table and reports whether any were
 * rejected as duplicates. Before any insert, a separate short-lived connection counts the table's
 * columns, and that count decides whether names are written. Every insert runs as its own
 * statement on one shared connection with no transaction, so rows inserted before an unexpected
 * error remain.
 */
using System;
using System.Data.OleDb;
using EmailAddressImporter.Properties;

namespace EmailAddressImporter.Importing
{
    public class SitesMdbBeltaBexMailAddressImporter : IBeltaBexMailAddressImporter
    {
        public SitesMdbBeltaBexMailAddressImporter(string sitesFilePath)
        {
            SitesFilePath = sitesFilePath;
        }

        public bool Import(BeltaBexMailAddressCollection addresses)
        {
            var connectionString = string.Format(Settings.Default.SitesMdbConnectionFormatString, SitesFilePath);
            var existsDuplicate = false;
            using (var connection = new OleDbConnection(connectionString))
            {
                // This runs before the main connection opens and uses its own connection from
                // CreateConnection.
                var firstNameLastNameSupported = IsFirstNameLastNameSupported();

                connection.Open();
                foreach (var address in addresses)
                    using (var insertCommand = new OleDbCommand())
                    {
                        var commandText = "INSERT INTO [EMAIL_ADDRESSES] VALUES (?);";
                        // OleDb binds '?' placeholders by position, so the parameters must be
                        // added in column order: address, then first name, then last name.
                        insertCommand.Parameters.AddWithValue("@Address", address.Address);
                        if (firstNameLastNameSupported)
                        {
                            commandText = "INSERT INTO [EMAIL_ADDRESSES] VALUES (?, ?, ?);";
                            insertCommand.Parameters.AddWithValue("@FirstName", address.FirstName ?? string.Empty);
                            insertCommand.Parameters.AddWithValue("@LastName", address.LastName ?? string.Empty);
                        }

                        insertCommand.Connection = connection;
                        insertCommand.CommandText = commandText;

                        try
                        {
                            insertCommand.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            // A duplicate is recognised only by the start of the provider's error
                            // message, and that row is skipped while the loop goes on. For
                            // example, with three addresses where the second already exists, the
                            // first and third are inserted and the method returns true.
                            if (e.Message.StartsWith(
                                    "The changes you requested to the table were not successful because they would create duplicate values"))
                                existsDuplicate = true;
                            else
                                throw;
                        }
                    }
            }

            return existsDuplicate;
        }

        private bool IsFirstNameLastNameSupported()
        {
            using (var connection = CreateConnection())
            {
                using (var command = new OleDbCommand("SELECT * FROM [EMAIL_ADDRESSES]", connection))
                {
                    connection.Open();
                    using (var dataReader = command.ExecuteReader())
                    {
                        // Three or more columns means the name columns are present, and only the
                        // reader's schema is consulted, so no rows are read.
                        return dataReader.FieldCount >= 3;
                    }
                }
            }
        }

        private OleDbConnection CreateConnection()
        {
            return new OleDbConnection(string.Format(Settings.Default.SitesMdbConnectionFormatString, SitesFilePath));
        }

        public string SitesFilePath { get; private set; }
    }
}
