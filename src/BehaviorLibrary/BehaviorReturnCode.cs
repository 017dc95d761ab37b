/*
 * A two-valued behaviour result and a parameterless yes-or-no condition delegate.
 */
namespace BehaviorLibrary
{
    public enum BehaviorReturnCode
    {
        Success,
        Failure
    }

    public delegate bool ConditionalDelegate();
}
