/*
 * Declares the log message types, a log message struct, and the unit, anchor and shape options for
 * touch controls.
 */
using UnityEngine;


namespace InControl
{
	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}


	/// <summary>
	/// A default LogMessage has null text and the Info type, since Info is zero.
	/// </summary>
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}


	public enum TouchUnitType
	{
		Percent,
		Pixels
	}


	public enum TouchControlAnchor
	{
		TopLeft,
		CenterLeft,
		BottomLeft,
		TopCenter,
		Center,
		BottomCenter,
		TopRight,
		CenterRight,
		BottomRight
	}


	public enum TouchSpriteShape
	{
		Oval,
		Rectangle
	}
}
