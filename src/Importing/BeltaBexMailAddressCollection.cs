/*
 * An ordered list of addresses handed from a source to an importer.
 */
using System.Collections.ObjectModel;

namespace EmailAddressImporter.Importing
{
    public class BeltaBexMailAddressCollection : Collection<BeltaBexMailAddress>
    {
    }
}
