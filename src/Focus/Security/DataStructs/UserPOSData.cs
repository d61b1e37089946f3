namespace Focus.Security.DataStructs
{
    /// <summary>
    /// The point-of-sale outlet and counter a user works at (0 for none).
    /// </summary>
    public class UserPOSData
    {
        public int OutletId { get; set; }

        public int CounterId { get; set; }
    }
}
