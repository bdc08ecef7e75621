namespace EmailAddressImporter.Importing
{
    /// Interface class for an importer of <see cref="BeltaBexMailAddress"/> items into 
    /// a specific target.
    public interface IBeltaBexMailAddressImporter
    {
        /// Imports a <see cref="BeltaBexMailAddressCollection"/> collection containing all 
        /// <see cref="BeltaBexMailAddress"/> items specified into the current target.
        bool Import(BeltaBexMailAddressCollection addresses);
    }
}
