/*
 * Parameterless native navigation hook with no return value.
 */
namespace SeldaNor
{
    public interface  INativeNavigateService   {
        void Navigate();
    }
}
