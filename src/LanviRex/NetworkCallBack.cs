/*
 * Called by a web request when its answer has been handled.
 */
namespace LanviRex
{
	public delegate void NetworkCallBack(bool success);
}
