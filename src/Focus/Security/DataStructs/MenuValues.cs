namespace Focus.Security.DataStructs
{
    /// <summary>
    /// An action that a menu may grant, with the caption shown for it.
    /// </summary>
    public class MenuValues
    {
        public int ActionId { get; set; }

        public string ActionName { get; set; }

        public string Caption { get; set; }
    }
}
