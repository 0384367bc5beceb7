using System.Runtime.InteropServices;

namespace DorbeFen
{
	/// <summary>
	/// IEブラウザの操作を行う
	/// </summary>
	[ComVisibleAttribute(true), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
	public interface IEvbefenRoboIEDriver
	{
	}
}
