/*
 * Video source kinds with fixed values: Remote, YouTube or Vimeo.
 */
namespace SeldaNor.Models
{
    public enum MyVideoType
    {
        Remote = 0,
        YouTube = 1,
        Vimeo = 2
    }
}
