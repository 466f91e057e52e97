/*
 * Wraps an enumerator so that a coroutine can hand back a typed result. InternalRoutine steps the
 * inner routine and passes its yields on. It stops at the first yielded value whose runtime type
 * is exactly T and stores that value. If the inner routine throws, the exception is stored
 * instead, and reading Value then logs and rethrows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coroutine<T> {

    private T returnVal;
    private System.Exception e;
    public T Value
    {
        get
        {
            if(e != null)
            {
                Debug.LogException(e);
                throw e;
            }

            return returnVal;
        }
    }

    public Coroutine coroutine;
    public IEnumerator InternalRoutine(IEnumerator coroutine) {
        while(true) {
            try {
                if(!coroutine.MoveNext()) {
                    yield break;
                }
            } catch(System.Exception e) {
                this.e = e;
                yield break;
            }
            object yielded = coroutine.Current;
            if(yielded != null && yielded.GetType() == typeof(T)) {
                returnVal = (T)yielded;
                yield break;
            } else {
                yield return coroutine.Current;
            }
        }
    }
}
