using InControl;

namespace InControl
{
	/// <summary>
	/// This interface allows implementing custom control sources.
	/// </summary>
	public interface InputControlSource
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="inputDevice">Input device.</param>
		float GetValue( InputDevice inputDevice );


		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <returns><c>true</c> if this instance get state the specified inputDevice; otherwise, <c>false</c>.</returns>
		/// <param name="inputDevice">Input device.</param>
		bool GetState( InputDevice inputDevice );
	}
}
