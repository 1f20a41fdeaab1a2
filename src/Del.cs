/// <summary>
/// A callback that takes one message (IUITest hands its handler to MethodWithCallback).
/// </summary>
public delegate void Del(string message);
