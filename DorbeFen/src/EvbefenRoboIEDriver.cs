/*
 * Declares an IE driver class that adds no members of its own.
 */
using System.Runtime.InteropServices;

namespace DorbeFen
{
    [ClassInterface(ClassInterfaceType.None)]
    public class EvbefenRoboIEDriver : IEvbefenRoboIEDriver
    {
    }
}
