namespace SeldaNor.Models
{
    /// <summary>
    /// The store user whose id goes after "?uid=" in the store link.
    /// </summary>
    public class StoreUID
    {
        public string other_id_25 { get; set; }
    }
}
