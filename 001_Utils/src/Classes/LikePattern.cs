/*
 * Enum of four pattern options; StartWith is zero and None is three.
 */
namespace Utils.Classes
{
    public enum LikePattern
    {
        StartWith,
        EndWith,
        Both,
        None
    }
}
