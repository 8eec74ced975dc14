using UnityEngine;


namespace InControl
{
	/// <summary>
	/// An interface to be used 
	/// </summary>

	public interface BindingSourceListener
	{
		/// <summary>
		/// Reset this instance so it can be reused.
		/// </summary>
		void Reset();

		/// <summary>
		/// Listen on this specified input device.
		/// </summary>
		/// <param name="listenOptions">Options.</param>
		/// <param name="device">Device.</param>
		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}
}
