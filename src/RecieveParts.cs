using System.Collections;
using UnityEngine;

public static class config
{
    /// <summary>The resource server's address.</summary>
    public static string serverRes
    {
        get { throw new System.NotImplementedException("SDK bridge, update check and device calls (Recieve, SDKApi)"); }
    }
}

/// <summary>A coroutine whose Value is the last value of type T that it yielded.</summary>
public class Coroutine<T>
{
    public Coroutine coroutine;

    public T Value
    {
        get { throw new System.NotImplementedException("SDK bridge, update check and device calls (Recieve, SDKApi)"); }
    }
}

public static class CoroutineExtensions
{
    public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator routine)
    {
        throw new System.NotImplementedException("SDK bridge, update check and device calls (Recieve, SDKApi)");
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
