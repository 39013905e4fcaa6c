/*
 * Forward passes two NativeStructOps pointers to Module1.ps, in the order they were given.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
	[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
	internal struct NativeStructOps
	{
		[SpecialName]
		public unsafe static void Forward(NativeStructOps* s, NativeStructOps* t)
		{
			Module1.ps(s, t);
		}
	}
}
