/*
 * Base class for windows that WindowManager loads and stacks. Awake registers the new window with
 * WindowManager.currentManager through SetWindow, and Start sets hasStarted; LoadWindow waits for
 * both before it calls Open. Open stores the parameters and runs ProcessOpen, which by default
 * enables the window. Close disables the window and runs ProcessClose, and FinaliseDestroy then
 * calls the stored close callback and destroys the GameObject.
 */
using System.Collections;
using UnityEngine;

namespace MiroRix.UI
{
	public class Window : BaseMonoBehaviour
	{
		protected WindowManager parentManager;
		internal bool hasStarted;
		protected bool isEnabled;
		WindowParams param;

		protected virtual void Awake()
		{
			if (WindowManager.currentManager != null)
			{
				parentManager = WindowManager.currentManager;
				parentManager.SetWindow(this);
			}
		}

		protected virtual void Start()
		{
			hasStarted = true;
		}

		protected virtual void Enable()
		{
			isEnabled = true;
		}

		protected virtual void Disable()
		{
			isEnabled = false;
		}

		void OnDestroy()
		{
			Disable();
		}

		public virtual void LoseFocus()
		{
			
		}
		
		public virtual void GainFocus()
		{
			
		}

		public virtual void ShowWindow()
		{
		}

		public IEnumerator Open(WindowParams parameters)
		{
			param = parameters;
			yield return StartCoroutine(ProcessOpen(parameters));
		}
		protected virtual IEnumerator ProcessOpen(WindowParams parameters)
		{
			OnOpenComplete();
			yield break;
		}

		protected virtual void OnOpenComplete()
		{
			Enable();
		}
		public void SetCloseFunc(System.Action closeFunc)
		{
			if (param == null)
			{
				param = new WindowParams();
			}
			param.closeFunc = closeFunc;
		}

		/// <summary>
		/// Does nothing while disabled, so a window that is still opening or already closing can't
		/// queue a second close.
		/// </summary>
		protected void CloseSelf()
		{
			if (!isEnabled)
				return;

			parentManager.CloseWindow(this);
		}

		internal IEnumerator Close()
		{
			Disable();
			yield return StartCoroutine(ProcessClose());
		}

		protected virtual IEnumerator ProcessClose()
		{
			yield break;
		}

		public virtual void FinaliseDestroy()
		{
			if (param != null && param.closeFunc != null)
			{
				param.closeFunc();
			}

			if (gameObject != null)
			{
				// Force deactivate it first and then destroy it
				gameObject.SetActive(false);
				Destroy(gameObject);
			}
		}

	}

	public class WindowParams
	{
		public System.Action closeFunc;
	}
}
