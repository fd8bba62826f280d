using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A step that yields a value: Result is set before the step continues.
/// </summary>
public abstract class Async<T> : IAsync
{
	public T Result { get; protected set; }

	public abstract void ExecuteStep(Action cont);
}

/// <summary>
/// A step that runs start(cont); the sequence goes on when start calls cont.
/// </summary>
public class AsyncPrimitive : IAsync
{
	private Action<Action> _start;

	public AsyncPrimitive(Action<Action> start)
	{
		_start = start;
	}

	public void ExecuteStep(Action cont)
	{
		_start(cont);
	}
}

public class AsyncAction : AsyncPrimitive
{
	public AsyncAction(Action<Action> start) : base(start)
	{
	}
}

public class AsyncPrimitive<T> : Async<T>
{
	private Action<Action<T>> _start;

	public AsyncPrimitive(Action<Action<T>> start)
	{
		_start = start;
	}

	public override void ExecuteStep(Action cont)
	{
		_start(result =>
		{
			Result = result;
			cont();
		});
	}
}

public static class AsyncExtensions
{
	/// <summary>
	/// Runs the sequence: each step is executed when the previous one has continued.
	/// </summary>
	public static void Start(this IEnumerator<IAsync> seq)
	{
		Action next = null;
		next = () =>
		{
			if (seq.MoveNext())
				seq.Current.ExecuteStep(next);
		};
		next();
	}
}

/// <summary>
/// Coroutine that starts a callback operation and ends once the operation calls back.
/// </summary>
public class CoroutineOperation : IEnumerator
{
	private Action<Action> _start;
	private bool _started;
	private bool _done;

	public CoroutineOperation(Action<Action> start)
	{
		_start = start;
	}

	public object Current { get { return null; } }

	public bool MoveNext()
	{
		if (!_started)
		{
			_started = true;
			_start(() => _done = true);
		}
		return !_done;
	}

	public void Reset()
	{
	}
}
