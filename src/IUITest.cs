using UnityEngine;

public class IUITest : MonoBehaviour
{
    /// <summary>
    /// Del is the delegate type that handler stores.
    /// </summary>
    Del handler = new Del(DelegateMethod); //Create a delegate
    public static void DelegateMethod(string message) //#Prepare a methods body for call by a delegate.
    {
        print(message);
    }
    public void MethodWithCallback(int param1, int param2, Del callback) //call by a delegate
    {
        callback.Invoke("The number is: " + (param1 + param2).ToString());
    }
    private void Start()
    {
        // Prints "The number is: 3" through the handler.
        MethodWithCallback(1, 2, handler);//execute a delegate
    }

}

public abstract class ITest : IUITest
{
}
