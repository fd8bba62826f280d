using System;

/// <summary>
/// Represents one step, which ExecuteStep performs given a continuation Action cont.
/// </summary>
public interface IAsync
{
	void ExecuteStep(Action cont);
}
