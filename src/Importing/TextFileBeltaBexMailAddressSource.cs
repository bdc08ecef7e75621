/*
 * Reads a text file of lines shaped address,firstname,lastname into a collection and fails on the
 * first line it cannot parse.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Text;

namespace EmailAddressImporter.Importing
{
    public class TextFileBeltaBexMailAddressSource : IBeltaBexMailAddressSource
    {
        public TextFileBeltaBexMailAddressSource(string filePath)
        {
            FilePath = filePath;
        }

        public BeltaBexMailAddressCollection GetAddresses()
        {
            var result = new BeltaBexMailAddressCollection();

            using (var reader = new StreamReader(File.OpenRead(FilePath), Encoding.ASCII))
                while (! reader.EndOfStream)
                {
                    // It starts empty so that the error message still has a value if ReadLine
                    // throws.
                    var line = string.Empty;
                    try
                    {
                        line = reader.ReadLine();
                        var splitted = line.Split(',');
                        // MailAddress throws on an empty or malformed first field, and the catch
                        // below handles that.
                        var address = new BeltaBexMailAddress(splitted[0]);
                        if (splitted.Length > 1)
                            address.FirstName = splitted[1];
                        if (splitted.Length > 2)
                            address.LastName = splitted[2];

                        result.Add(address);
                    }
                    catch (Exception e)
                    {
                        // Every failure is rethrown as FormatException carrying the line, and none
                        // of the addresses read so far are returned.
                        throw new FormatException(string.Format("Unable to parse line '{0}'. Please make sure the line is formatted as <emailaddress>,<firstname>,<lastname>", line), e);
                    }
                }

            return result;
        }

        public string FilePath
        {
            get; private set;
        }
    }
}
