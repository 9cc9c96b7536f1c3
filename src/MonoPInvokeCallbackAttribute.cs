using System;

/// <summary>
/// Attribute class used to identify code that will be called from native code.
/// When targeting ios, it also instructs the AOT compiler to create ahead of
/// time code to call back into managed code.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MonoPInvokeCallbackAttribute"/> class.
    /// </summary>
    /// <param name="type">Type.</param>
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
