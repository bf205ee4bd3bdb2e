// Stand-in for the Boo runtime's Boo.Lang.Runtime.RuntimeServices, which converted UnityScript files call for string + value.
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>String joining: text followed by the value as text (invariant culture; null adds nothing).</summary>
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + System.Convert.ToString(rhs, CultureInfo.InvariantCulture);
		}
	}
}
