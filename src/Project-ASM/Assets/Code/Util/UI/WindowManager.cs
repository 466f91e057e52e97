/*
 * Opens and closes UI windows one action at a time. Each request becomes a WindowAction in a
 * first-in, first-out queue, drained by a single ProcessActions coroutine that isRunning guards.
 * Opening loads a prefab by type name from Resources under UI/Windows and waits for the window to
 * register itself and start. Closing removes the window, runs its close routine, gives focus to
 * the new top window and destroys the closed one. currentWindows is the stack of open windows with
 * the newest last, and state tells callers whether the manager is busy.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace MiroRix.UI
{
	public class WindowManager : BaseMonoBehaviour
	{
		public Transform windowHolder;

		public enum State
		{
			IDLE,
			LOADING,
			CLOSING,
			OPENING,
			EMPTY,
			PREPPING,
		}
		public State state { get; private set; }
		/// <summary>
		/// Window.Awake reads this to find the manager to register with; Awake and LoadWindow set
		/// it to this manager.
		/// </summary>
		internal static WindowManager currentManager;
		public int currentWindowCount;
		Window currentWindow;
		Window previousWindow;
		System.Type previousWindowType;
		/// <summary>
		/// Each processed close moves at most one action from here into actionQueue.
		/// </summary>
		Queue<WindowAction> onEmptyQueue = new Queue<WindowAction>();

		List<Window> currentWindows = new List<Window>();
		Queue<WindowAction> actionQueue = new Queue<WindowAction>();

		public event System.Action<Window> OnWindowOpen;
		public event System.Action OnAllWindowsClosed;

		bool isRunning;

		public static WindowManager instance
		{
			get
			{
				if (currentManager == null)
				{
					// AddComponent runs Awake at once, which also sets currentManager.
					currentManager = new GameObject("WindowManager").AddComponent<WindowManager>();
				}
				return currentManager;
			}
		}

		void Awake()
		{
			currentManager = this;
		}

		void OnDestroy()
		{
			currentManager = null;
		}

		public void SetWindow(Window window)
		{
			currentWindow = window;
		}

		public void OpenWindow<T>()
		{
			OpenWindow<T>(null);
		}

		public void OpenWindow<T>(WindowParams parameters)
		{
			string window = typeof(T).Name;
			Debug.Log("#WM# OpenWindow() - prefab:" + window 
				+ ", state:" + state.ToString()
				+ ", actionQueue:" + actionQueue.Count
				+ ", currentWindow: " + currentWindow
				);
			// Requests that arrive while loading, opening, closing or prepping are dropped, not
			// queued.
			if (state == State.IDLE || state == State.EMPTY)
			{
				// A request for the window already on top is ignored when that window's GameObject
				// name equals the type name.
				if (currentWindow != null && currentWindow.name == window)
				{
					return;
				}
				if (currentWindow != null)
				{
					// If there's a window open, close it first
					WindowAction closeAction = new WindowAction
					{
						type = WindowAction.Type.CLOSE,
						window = currentWindow
					};
					// The close is queued ahead of the open, so the current window is swapped out
					// rather than stacked.
					actionQueue.Enqueue(closeAction);
				}

				WindowAction action = new WindowAction
				{
					type = WindowAction.Type.OPEN,
					prefab = window,
					parameters = parameters
				};
				actionQueue.Enqueue(action);

				StartProcessActions();
			}
		}	 

		public void OpenWindowOverlay<T>()
		{
			OpenWindowOverlay<T>(null);
		}

		/// <summary>
		/// Stacks a window on top without closing the current one; the action is queued even while
		/// busy, and a running loop will reach it.
		/// </summary>
		public void OpenWindowOverlay<T>(WindowParams parameters)
		{
			string window = typeof(T).Name;
			Debug.Log("#WM# OpenWindowOverlay() - prefab:" + window);
			WindowAction action = new WindowAction
			{
				type = WindowAction.Type.OPEN,
				prefab = window,
				parameters = parameters
			};
			actionQueue.Enqueue(action);

			if (state == State.IDLE || state == State.EMPTY)
			{
				StartProcessActions();
			}
		}

		public Window GetCurrentWindow()
		{
			if (currentWindows.Count > 0)
			{
				return currentWindows[currentWindows.Count - 1];
			}
			return null;
		}

		public List<Window> GetCurrentWindows()
		{
			return currentWindows;
		}

		/// <summary>
		/// Matches the exact type only, searching from the oldest window.
		/// </summary>
		public T FindWindow<T>() where T : Window
		{
			foreach (Window window in currentWindows)
			{
				if (window.GetType() == typeof(T))
				{
					return (window as T);
				}
			}
			return null;
		}

		void StartProcessActions()
		{
			// A running loop re-checks the queue on each pass, so newly queued actions are picked
			// up without a second coroutine.
			if (isRunning)
				return;
			SetState (State.PREPPING);
			StartCoroutine(ProcessActions());
		}

		IEnumerator ProcessActions()
		{
			isRunning = true;
			while (actionQueue.Count > 0)
			{
				WindowAction action = actionQueue.Dequeue();
				switch (action.type)
				{
				case WindowAction.Type.OPEN:
					// All open windows lose focus before the new one loads; by the time LoadWindow
					// returns, currentWindow is the new window.
					LoseFocus();
					yield return StartCoroutine(LoadWindow(action));
					currentWindow.ShowWindow();
					currentWindows.Add (currentWindow);
					currentWindowCount++;
					OnWindowCountChanged ();
					if (OnWindowOpen != null)
					{
						OnWindowOpen(currentWindow);
					}
					break;
				case WindowAction.Type.CLOSE:
					// A close taken while the state is CLOSING is dropped.
					if (state != State.CLOSING) {
						
						// The window leaves the list before its close routine runs, so FindWindow
						// and GetCurrentWindow no longer see it.
						currentWindows.Remove(action.window);
						currentWindowCount--;

						SetState (State.CLOSING);
						yield return StartCoroutine (action.window.Close ());

						previousWindow = action.window;
						previousWindowType = action.window.GetType ();
						currentWindow = null;

						if (onEmptyQueue.Count > 0) {
							actionQueue.Enqueue (onEmptyQueue.Dequeue ());
						}

						if (currentWindows.Count > 0) {									
							currentWindow = currentWindows [currentWindows.Count - 1];
								
							currentWindow.GainFocus ();
							SetState (State.IDLE);
						} else {
							SetState (State.EMPTY);
						}
						
						// The window is destroyed only after focus and state have moved on, so its
						// close callback sees the updated manager.
						previousWindow.FinaliseDestroy ();		
						// Checked only when no actions remain, so a close followed by an open does
						// not fire OnAllWindowsClosed in between.
						if (actionQueue.Count == 0) {
							OnWindowCountChanged ();
						}
					}
					break;
				}
			}
			isRunning = false;
		}

		public void LoseFocus()
		{
			currentWindows.ForEach(delegate(Window win)
				{
					win.LoseFocus ();
				});
		}

		public void GainFocus()
		{
			if (currentWindow != null)
			{
				currentWindow.GainFocus();
			}
		}

		protected virtual void OnWindowCountChanged()
		{
			if (currentWindowCount == 0)
			{
				if (OnAllWindowsClosed != null)
				{
					OnAllWindowsClosed();
				}
			}
		}

		IEnumerator LoadWindow(WindowAction action)
		{
			SetState(State.LOADING);
			currentManager = this;
			// Cleared so that the wait below ends only when the new window's Awake calls
			// SetWindow.
			currentWindow = null;

			GameObject obj = Instantiate(Resources.Load("UI/Windows/" + action.prefab)) as GameObject;
			obj.SetActive(true);

			while (currentWindow == null)
			{
				yield return null;
			}

			SetState(State.OPENING);
			windowHolder.gameObject.SetActive(true);
			currentWindow.transform.SetParent(windowHolder);

			// A zero sizeDelta makes the window's rect match its anchors.
			currentWindow.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
			currentWindow.GetComponent<RectTransform>().localScale = Vector3.one;

			Vector3 pos = Vector3.zero;
			// The list does not yet hold this window, so the first window gets z 1, the second -1
			// and the third -3, each newer one 2 units nearer.
			pos.z = -1f - (currentWindows.Count - 1) * 2f;
			currentWindow.transform.localPosition = pos;

			// Waits for Start to set hasStarted, so the window's own setup has run before Open.
			while (!currentWindow.hasStarted)
			{
				yield return null;
			}
			yield return StartCoroutine(currentWindow.Open(action.parameters));
			SetState(State.IDLE);
		}

		public void CloseWindow()
		{
			if (currentWindow != null)
			{
				CloseWindow(currentWindow);
			}
		}

		public void CloseWindow(Window window)
		{
			CloseWindow(window, true);
		}

		void CloseWindow(Window window, bool isAutoStart)
		{
			Debug.Log("#WM# CloseWindow() - window:" + window);
			WindowAction action = new WindowAction
			{
				type = WindowAction.Type.CLOSE,
				window = window
			};
			actionQueue.Enqueue(action);

			if (isAutoStart)
				StartProcessActions();
		}

		public void CloseAllWindows()
		{
			// Walks the stack from the top down, and isRunning keeps a single loop draining all
			// the queued closes.
			for (int i = currentWindows.Count - 1; i >= 0; i--)
			{
				CloseWindow(currentWindows[i], i == currentWindows.Count - 1);
			}
		}

		void SetState(State state)
		{
			this.state = state;
		}
	}

	public class WindowAction
	{
		public enum Type
		{
			OPEN,
			CLOSE,
		}
		public Type type;
		public string prefab;
		public Window window;
		public WindowParams parameters;

		public override string ToString()
		{
			return "WindowAction, type:" + type.ToString() + ", prefab:" + prefab;
		}
	}
}
