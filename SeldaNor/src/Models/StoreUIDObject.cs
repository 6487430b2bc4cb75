namespace SeldaNor.Models
{
    /// <summary>
    /// Reply to getStoreUID: {"result":{"other_id_25":"..."}}.
    /// </summary>
    public class StoreUIDObject
    {
        public StoreUID result { get; set; }
    }
}
