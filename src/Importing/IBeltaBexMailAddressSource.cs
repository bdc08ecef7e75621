namespace EmailAddressImporter.Importing
{
    /// Interface class for a source of <see cref="BeltaBexMailAddress"/> items.
    public interface IBeltaBexMailAddressSource
    {
        /// Gets a <see cref="BeltaBexMailAddressCollection"/> collection containing all 
        /// <see cref="BeltaBexMailAddress"/> items retrieved from the current source.
        BeltaBexMailAddressCollection GetAddresses();
    }
}
