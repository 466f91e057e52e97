using System;
using System.Collections;
using MiroRix.Utils;
using UnityEngine;
using Xunit;

public class StartTests {
    public class Counter : Singleton<Counter> {
        /// <summary>
        /// The counter is static, so it counts Awake calls across all Counter instances made in the
        /// run.
        /// </summary>
        public static int awakes;

        void Awake() {
            awakes++;
        }
    }

    [Fact]
    public void SingletonIsMadeOnce() {
        Counter first = Counter.Instance;

        Assert.Same(first, Counter.Instance);
        // The singleton's object is named by the type's ToString, which is the full name of this
        // nested class.
        Assert.Equal(typeof(Counter).ToString(), first.gameObject.name);
        Assert.Equal(1, Counter.awakes);
    }

    static IEnumerator Yields() {
        yield return null;
        yield return 42;
        yield return 7;
    }

    static IEnumerator Throws() {
        yield return null;
        throw new InvalidOperationException("broken");
    }

    [Fact]
    public void CoroutineValueIsTheFirstYieldedValueOrThrows() {
        MonoBehaviour owner = new GameObject().AddComponent<BaseMonoBehaviour>();
        Coroutine<int> yields = new Coroutine<int>();
        Coroutine<int> throws = new Coroutine<int>();

        // Each routine stops at its leading yield null when started, so before any frame runs,
        // Value is still the default 0.
        owner.StartCoroutine(yields.InternalRoutine(Yields()));
        owner.StartCoroutine(throws.InternalRoutine(Throws()));
        Assert.Equal(0, yields.Value);
        Host.NextFrame();

        // One frame steps Yields on to 42, the first non-null value. It steps Throws on to its
        // exception, which reading Value throws again.
        Assert.Equal(42, yields.Value);
        Assert.Equal("broken", Assert.Throws<InvalidOperationException>(() => throws.Value).Message);
    }

    [Fact]
    public void PooledItemIsPlacedAndShown() {
        Transform parent = new GameObject("Parent").transform;
        // The parent already has one child, so an item appended after it lands at index 2.
        new GameObject("Other").transform.SetParent(parent);
        AssetPoolItem first = new GameObject("First").AddComponent<AssetPoolItem>();
        AssetPoolItem last = new GameObject("Last").AddComponent<AssetPoolItem>();
        first.transform.localPosition = new Vector3(1f, 2f, 3f);
        first.transform.localRotation = new Quaternion(0f, 0f, 1f, 0f);
        first.transform.localScale = new Vector3(2f, 2f, 2f);
        first.Deactivate();

        // With false, first is placed as child 0; with the default, last goes to the end. First's
        // position, rotation and scale were set beforehand so the test can show they are reset.
        first.Activate(parent, false);
        last.Activate(parent);

        Assert.Same(first.transform, parent.GetChild(0));
        Assert.Same(last.transform, parent.GetChild(2));
        Assert.Equal(Vector3.zero, first.transform.localPosition);
        Assert.Equal(Quaternion.identity, first.transform.localRotation);
        Assert.Equal(Vector3.one, first.transform.localScale);
        Assert.True(first.gameObject.activeSelf);
        first.Deactivate();
        Assert.False(first.gameObject.activeSelf);
    }
}
