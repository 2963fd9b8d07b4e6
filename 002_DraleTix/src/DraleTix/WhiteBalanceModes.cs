/*
 * Names three white balance modes, numbered 0 to 2 in declared order.
 */
namespace DraleTix
{
	public enum WhiteBalanceModes
	{
		Off = 0,
		/// <summary>
		/// Implicit values: Once is 1, Continous is 2.
		/// </summary>
		Once,
		Continous
	}
}
