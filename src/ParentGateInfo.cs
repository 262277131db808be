using UnityEngine.Events;

/// <summary>
/// What the parent gate calls: SuccessDelegate for the right answer, FailureDelegate otherwise.
/// </summary>
public class ParentGateInfo
{
	public UnityAction SuccessDelegate;
	public UnityAction FailureDelegate;
}
