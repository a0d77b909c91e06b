using System;

// This attribute is used to mark an Mono static callback method by specifying its type,
// which is needed here for AOT platforms.
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    /// <summary>
    /// The type argument is not stored; the constructor body is empty.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type) {}
}
