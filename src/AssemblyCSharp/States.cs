/*
 * Declares an empty class in the AssemblyCSharp namespace with a no-op constructor.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class States
	{
		public States ()
		{
		}
	}
}
