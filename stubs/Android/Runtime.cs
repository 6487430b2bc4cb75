// Stand-in for Mono.Android's Android.Runtime: the marker the head puts on an enum parameter, and
// the ownership of the Java handle an application class is created with.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }
}
