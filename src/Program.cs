/*
 * Runs the import or export chosen by the first argument. Import reads addresses from the text
 * file named third and stores them in the database named second. Export writes that database to
 * the CSV path named third. Any exception prints its message to standard error and returns 1, and
 * success returns 0.
 */
using System;
using EmailAddressImporter.Exporting;
using EmailAddressImporter.Importing;

namespace EmailAddressImporter
{
    static class Program
    {
        internal static int Main(string[] args)
        {
            // Any other command or argument count, such as "list", prints the usage text and
            // returns 1 before any file is opened.
            if (args.Length != 3 || (args[0] != "import" && args[0] != "export"))
            {
                Console.Error.WriteLine("Usage: EmailAddressImporter import <Sites.mdb> <addresses.txt>");
                Console.Error.WriteLine("       EmailAddressImporter export <Sites.mdb> <addresses.csv>");
                return 1;
            }

            try
            {
                if (args[0] == "import")
                {
                    IBeltaBexMailAddressSource source = new TextFileBeltaBexMailAddressSource(args[2]);
                    IBeltaBexMailAddressImporter importer = new SitesMdbBeltaBexMailAddressImporter(args[1]);
                    // Import returns true when some addresses were skipped because they were
                    // already present.
                    if (importer.Import(source.GetAddresses()))
                        Console.WriteLine("Some addresses were already in the table and were skipped; the others were imported.");
                    else
                        Console.WriteLine("The addresses were imported.");
                }
                else
                    new EmailAddressExporter(args[1], args[2]).Export();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            return 0;
        }
    }
}
