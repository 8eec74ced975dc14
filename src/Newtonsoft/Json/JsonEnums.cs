/*
 * Declares the serializer's option enums and an interface that reports a line number and position.
 */
using System;

namespace Newtonsoft.Json
{
	public enum ConstructorHandling
	{
		Default,
		AllowNonPublicDefaultConstructor
	}

	/// <summary>
	/// Values combine bitwise: IgnoreAndPopulate is 1 | 2 = 3, and Include, at 0, means no flag is
	/// set.
	/// </summary>
	[Flags]
	public enum DefaultValueHandling
	{
		Include = 0,
		Ignore = 1,
		Populate = 2,
		IgnoreAndPopulate = Ignore | Populate
	}

	public enum Formatting
	{
		None,
		Indented
	}

	public interface IJsonLineInfo
	{
		bool HasLineInfo();

		int LineNumber { get; }

		int LinePosition { get; }
	}

	public enum MemberSerialization
	{
		OptOut,
		OptIn
	}

	public enum MissingMemberHandling
	{
		Ignore,
		Error
	}

	public enum NullValueHandling
	{
		Include,
		Ignore
	}
}
