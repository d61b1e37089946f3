namespace Focus.Security.DataStructs
{
    /// <summary>
    /// A profile: the actions it grants on each menu.
    /// </summary>
    public class Profile
    {
        public int ProfileId { get; set; }

        public string ProfileName { get; set; }

        public MenuPermission[] MenuPermission { get; set; }
    }
}
