/*
 * Declares the editor's choices for dialogue phase kinds, wait modes, variable types, comparison
 * and assignment operators, and variable scope.
 */
using System;

namespace DialoguerEditor{
	public enum DialogueEditorPhaseTypes{
		TextPhase,
		BranchedTextPhase,
		WaitPhase,
		SetVariablePhase,
		ConditionalPhase,
		SendMessagePhase,
		EndPhase,
		EmptyPhase
	}

	public enum DialogueEditorWaitTypes{
		Seconds,
		Frames,
		Continue
	}

	public enum VariableEditorTypes{
		Boolean,
		Float,
		String
	}
	
	/// <summary>
	/// Members take their integer values from their position, so Equals is 0 and EqualOrLessThan is
	/// 5.
	/// </summary>
	public enum VariableEditorGetEquation{
		Equals,
		NotEquals,
		GreaterThan,
		LessThan,
		EqualOrGreaterThan,
		EqualOrLessThan
	}
	
	public enum VariableEditorSetEquation{
		Equals,
		Add,
		Subtract,
		Multiply,
		Divide,
		Toggle
	}
	
	public enum VariableEditorScopes{
		Global,
		Local
	}
}
