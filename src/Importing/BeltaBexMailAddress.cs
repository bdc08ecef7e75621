/*
 * Extends MailAddress, whose constructor validates the address string, with first and last names
 * that the text source fills in and the database importer writes.
 */
using System.Net.Mail;

namespace EmailAddressImporter.Importing
{
    public class BeltaBexMailAddress : MailAddress
    {
        public BeltaBexMailAddress(string address)
            :base(address)
        {
            FirstName = string.Empty;
            LastName = string.Empty;
        }

        /// <summary>
        /// Names are stored exactly as given and may be null, while the address-only constructor
        /// uses empty strings.
        /// </summary>
        public BeltaBexMailAddress(string address, string firstName, string lastName)
            :base(address)
        {
            FirstName = firstName;
            LastName = lastName;
        }

        public string FirstName 
        {
            get;
            set;
        }

        public string LastName 
        {
            get; 
            set;
        }
    }
}
