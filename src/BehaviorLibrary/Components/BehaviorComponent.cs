namespace BehaviorLibrary.Components
{
    // A basic behavior component, extended by most behaviors
    public abstract class BehaviorComponent
    {
        /// <summary>
        /// Holds the last result of Behave so subclasses can read it after the call returns.
        /// </summary>
        protected BehaviorReturnCode ReturnCode;

        // Depending on the subclass, this can be one of several methods: Act, Check, Decide, Do, Evaluate, Help, Test, Update
        // It is basically what you want the behavior to do, and might set the ReturnCode field
        public abstract BehaviorReturnCode Behave();
    }
}
