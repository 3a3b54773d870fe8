/*
 * Lightweight publish/subscribe signals with zero to four arguments. Each variant keeps two
 * multicast events: persistent listeners and one-shot listeners. Dispatch runs all persistent
 * listeners first, then the one-shot ones, then discards the one-shot set. Every event starts with
 * an empty delegate, so Dispatch never needs a null check even when nobody subscribed.
 */
using System;
namespace Assets.Scripts.Signals
{
	//---------------------------------------------------
	//================= open signals ====================
	//---------------------------------------------------
	public class Signal
	{
		/// <summary>
		/// Seeded with a private empty lambda that no caller can remove, so invoking it is valid
		/// with zero subscribers; adding a callback twice makes it run twice per dispatch.
		/// </summary>
		private event Action Listener = () => { };
		/// <summary>
		/// One-shot callbacks have no removal method; they can only be cleared by a Dispatch.
		/// </summary>
		private event Action OnceListener = () => { };

		public Signal() { }

		public void AddListener(Action callback)
		{
			Listener += callback;
		}

		public void AddOnce(Action callback)
		{
			OnceListener += callback;
		}

		/// <summary>
		/// Only affects persistent listeners; removes the last matching registration and does
		/// nothing if the callback was never added.
		/// </summary>
		public void RemoveListener(Action callback)
		{
			Listener -= callback;
		}

		/// <summary>
		/// If a listener throws, later callbacks do not run and the one-shot set is not cleared, so
		/// those callbacks fire again on the next dispatch.
		/// </summary>
		public void Dispatch()
		{
			Listener();
			OnceListener();
			// Replacing the event after invoking it also drops any callback added through AddOnce
			// during this dispatch, before it ever runs.
			OnceListener = () => { };
		}
	}

	public class Signal<T>
	{
		private event Action<T> Listener = (T a) => { };
		private event Action<T> OnceListener = (T a) => { };

		public Signal() { }

		public void AddListener(Action<T> callback)
		{
			Listener += callback;
		}

		public void AddOnce(Action<T> callback)
		{
			OnceListener += callback;
		}

		public void RemoveListener(Action<T> callback)
		{
			Listener -= callback;
		}

		/// <summary>
		/// Same order and reset rules as the argument-less Signal.Dispatch.
		/// </summary>
		public void Dispatch(T type1)
		{
			Listener(type1);
			OnceListener(type1);
			OnceListener = (T a) => { };
		}
	}

	public class Signal<T, U>
	{
		private event Action<T, U> Listener = (T a, U b) => { };
		private event Action<T, U> OnceListener = (T a, U b) => { };

		public Signal() { }

		public void AddListener(Action<T, U> callback)
		{
			Listener += callback;
		}

		public void AddOnce(Action<T, U> callback)
		{
			OnceListener += callback;
		}

		public void RemoveListener(Action<T, U> callback)
		{
			Listener -= callback;
		}

		/// <summary>
		/// Same order and reset rules as the argument-less Signal.Dispatch.
		/// </summary>
		public void Dispatch(T type1, U type2)
		{
			Listener(type1, type2);
			OnceListener(type1, type2);
			OnceListener = (T a, U b) => { };
		}
	}

	public class Signal<T, U, V>
	{
		private event Action<T, U, V> Listener = (T a, U b, V c) => { };
		private event Action<T, U, V> OnceListener = (T a, U b, V c) => { };

		public Signal() { }

		public void AddListener(Action<T, U, V> callback)
		{
			Listener += callback;
		}

		public void AddOnce(Action<T, U, V> callback)
		{
			OnceListener += callback;
		}

		public void RemoveListener(Action<T, U, V> callback)
		{
			Listener -= callback;
		}

		/// <summary>
		/// Same order and reset rules as the argument-less Signal.Dispatch.
		/// </summary>
		public void Dispatch(T type1, U type2, V type3)
		{
			Listener(type1, type2, type3);
			OnceListener(type1, type2, type3);
			OnceListener = (T a, U b, V c) => { };
		}
	}

	public class Signal<T, U, V, W>
	{
        private event Action<T, U, V, W> Listener = (T a, U b, V c, W d) => { };
		private event Action<T, U, V, W> OnceListener = (T a, U b, V c, W d) => { };

		public Signal() { }

		public void AddListener(Action<T, U, V, W> callback)
		{
			Listener += callback;
		}

		public void AddOnce(Action<T, U, V, W> callback)
		{
			OnceListener += callback;
		}

		public void RemoveListener(Action<T, U, V, W> callback)
		{
			Listener -= callback;
		}

		/// <summary>
		/// Same order and reset rules as the argument-less Signal.Dispatch.
		/// </summary>
		public void Dispatch(T type1, U type2, V type3, W type4)
		{
			Listener(type1, type2, type3, type4);
			OnceListener(type1, type2, type3, type4);
			OnceListener = (T a, U b, V c, W d) => { };
		}
	}
}
