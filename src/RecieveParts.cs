using System.Collections;
using UnityEngine;

public static class config
{
    /// <summary>The resource server's address.</summary>
    public static string serverRes
    {
        get { return ResourceServer.Address; }
    }
}

/// <summary>A coroutine whose Value is the last value of type T that it yielded.</summary>
public class Coroutine<T>
{
    public Coroutine coroutine;

    public T Value { get; private set; }

    /// <summary>Runs the routine, keeping the values of type T that it yields instead of waiting on them.</summary>
    internal IEnumerator Run(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
            if (routine.Current is T value)
            {
                Value = value;
            }
            else
            {
                yield return routine.Current;
            }
        }
    }
}

public static class CoroutineExtensions
{
    /// <summary>Starts a routine whose result is the last value of type T it yields; wait on its coroutine.</summary>
    public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator routine)
    {
        Coroutine<T> result = new Coroutine<T>();
        result.coroutine = obj.StartCoroutine(result.Run(routine));
        return result;
    }
}

public enum JOB
{
    ZHANSI = 1,
    FASHI = 2,
    DAOSHI = 3,
}

public enum GENDER
{
    MALE = 1,
    FEMALE = 2,
}
