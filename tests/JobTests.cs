/*
 * End-to-end xUnit tests that build a SQLite Sites.mdb in a temporary folder. Several tests drive
 * the import and export through Program.Main, and the others call the importer, source or exporter
 * directly. Each test then compares the EMAIL_ADDRESSES rows or the CSV lines with the expected
 * comma-joined strings. The database comes from the Sites.sql script beside the test binaries, or
 * from inline SQL when a test needs an unusual schema.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EmailAddressImporter.Exporting;
using EmailAddressImporter.Importing;
using Microsoft.Data.Sqlite;
using Xunit;

namespace EmailAddressImporter.Tests
{
    public class JobTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own folder and no
        /// test sees another's Sites.mdb.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory().FullName;

        string Path(string name)
        {
            return System.IO.Path.Combine(folder, name);
        }

        /// <summary>
        /// The plain SQLite provider's default mode creates the file if it is absent. One call can
        /// therefore both create the database and run a batch of statements on it, and it returns
        /// the path for the test to pass on.
        /// </summary>
        string RunSql(string sql)
        {
            var sitesMdb = Path("Sites.mdb");
            using (var connection = new SqliteConnection("Data Source=" + sitesMdb))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }

            return sitesMdb;
        }

        string CreateSitesMdb()
        {
            return RunSql(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Sites.sql")));
        }

        List<string> ReadTable(string sitesMdb)
        {
            var rows = new List<string>();
            using (var connection = new SqliteConnection("Data Source=" + sitesMdb))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM EMAIL_ADDRESSES ORDER BY ADDRESS";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                        {
                            var fields = new object[reader.FieldCount];
                            reader.GetValues(fields);
                            rows.Add(string.Join(",", fields));
                        }
                }
            }

            return rows;
        }

        [Fact]
        public void ImportPutsEveryAddressWithItsNamesIntoTheTable()
        {
            var sitesMdb = CreateSitesMdb();
            // The second line gives only an address, and the expected rows show its other two
            // columns stored as NULL.
            File.WriteAllText(Path("addresses.txt"), "ann@example.com,Ann,Lee\nbob@example.com\n");

            Assert.Equal(0, Program.Main(new[] { "import", sitesMdb, Path("addresses.txt") }));

            Assert.Equal(new[] { "ann@example.com,Ann,Lee", "bob@example.com,," }, ReadTable(sitesMdb));
        }

        [Fact]
        public void ExportWritesEveryRowToTheCsvFile()
        {
            var sitesMdb = CreateSitesMdb();
            RunSql("INSERT INTO EMAIL_ADDRESSES VALUES ('ann@example.com', 'Ann', 'Lee'), ('bob@example.com', NULL, NULL)");

            Assert.Equal(0, Program.Main(new[] { "export", sitesMdb, Path("addresses.csv") }));

            // The CSV must match the comma-joined form that ReadTable produces, with empty fields
            // for the NULLs.
            Assert.Equal(new[] { "ann@example.com,Ann,Lee", "bob@example.com,," }, File.ReadAllLines(Path("addresses.csv")));
        }

        [Fact]
        public void AnUnknownCommandIsRefused()
        {
            // No file needs to exist, because the argument check refuses "list" first.
            Assert.Equal(1, Program.Main(new[] { "list", "Sites.mdb", "addresses.txt" }));
        }

        [Fact]
        public void ARepeatedAddressIsReportedWhileTheOthersStillGoIn()
        {
            var sitesMdb = CreateSitesMdb();
            var addresses = new BeltaBexMailAddressCollection();
            addresses.Add(new BeltaBexMailAddress("ann@example.com"));
            // Differs from the first address only in case, yet the test expects it to count as a
            // repeat: Import must return true while bob is still stored.
            addresses.Add(new BeltaBexMailAddress("ANN@example.com"));
            addresses.Add(new BeltaBexMailAddress("bob@example.com"));

            Assert.True(new SitesMdbBeltaBexMailAddressImporter(sitesMdb).Import(addresses));

            Assert.Equal(new[] { "ann@example.com,,", "bob@example.com,," }, ReadTable(sitesMdb));
        }

        [Fact]
        public void ATableWithTheAddressColumnOnlyGetsTheAddressAlone()
        {
            // The table has only the ADDRESS column. The importer must store the address without
            // its two names rather than fail, and it returns false because nothing was skipped.
            var sitesMdb = RunSql("CREATE TABLE EMAIL_ADDRESSES (ADDRESS TEXT PRIMARY KEY)");
            var addresses = new BeltaBexMailAddressCollection();
            addresses.Add(new BeltaBexMailAddress("ann@example.com", "Ann", "Lee"));

            Assert.False(new SitesMdbBeltaBexMailAddressImporter(sitesMdb).Import(addresses));

            Assert.Equal(new[] { "ann@example.com" }, ReadTable(sitesMdb));
        }

        [Fact]
        public void ABadLineFailsTheReadNamingTheLine()
        {
            // The bad line sits between two good ones. The read must throw rather than return the
            // good addresses, and its message must quote the bad line.
            File.WriteAllText(Path("addresses.txt"), "ann@example.com\nnot an address,Bob\nbob@example.com\n");

            var e = Assert.Throws<FormatException>(() => new TextFileBeltaBexMailAddressSource(Path("addresses.txt")).GetAddresses());

            Assert.Contains("'not an address,Bob'", e.Message);
        }

        [Fact]
        public void AFailedExportQueryLeavesTheCsvFileUnchanged()
        {
            // Without an EMAIL_ADDRESSES table the export query fails. The test requires that the
            // CSV still holds "old", so the exporter must not truncate it before the query
            // succeeds.
            var sitesMdb = RunSql("CREATE TABLE OTHER (ID INTEGER)");
            File.WriteAllText(Path("addresses.csv"), "old");

            Assert.ThrowsAny<Exception>(() => new EmailAddressExporter(sitesMdb, Path("addresses.csv")).Export());

            Assert.Equal("old", File.ReadAllText(Path("addresses.csv")));
        }
    }
}
