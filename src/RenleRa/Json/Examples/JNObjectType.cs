/*
 * Tags an object as the base-class kind or the subclass kind.
 */
using Newtonsoft.Json;

namespace RenleRa.Json.Examples
{
	public enum JNObjectType
	{
		BaseClass,
		SubClass

	}
}
