using System;

namespace BehaviorLibrary.Components.Conditionals
{
    // A class which lets you turn any boolean delegate into a behavior
    public class Conditional : BehaviorComponent
    {
        private ConditionalDelegate _Bool;
        
        // Every conditional needs a delegate to use. The given delegate is used and stored for later
        public Conditional(ConditionalDelegate test)
        {
            _Bool = test;
        }
        
        // Returns success if the stored delegate is true, failure otherwise or if there is an exception
        public override BehaviorReturnCode Behave()
        {
            Boolean success = true;

            try
            {
                // A null delegate throws here and lands in the catch below, so it reports Failure
                // instead of crashing the tree.
                Boolean result = _Bool();

                if (!result)
                {
                    ReturnCode = BehaviorReturnCode.Failure;
                    return ReturnCode;
                }

                // Only reachable when result is true, so this always yields Success; the Failure
                // after it cannot be reached.
                if (result == success)
                {
                    ReturnCode = BehaviorReturnCode.Success;
                    return ReturnCode;
                }

                ReturnCode = BehaviorReturnCode.Failure;
                return ReturnCode;
            }
            catch (Exception e)
            {
                // Exceptions are logged only in debug builds; release builds swallow them silently
                // and report Failure.
                if (UnityEngine.Debug.isDebugBuild)
                {
                    UnityEngine.Debug.Log(e.ToString());
                }
                
                ReturnCode = BehaviorReturnCode.Failure;
                return ReturnCode;
            }
        }
    }
}
