/*
 * Comparison kinds: equal, greater or less-than, with values 0, 1 and 2.
 */
namespace Core.Utils
{
    public enum Operator
    {
        EQUAL,
        GREATER,
        LESSTHAN,
    }
}
