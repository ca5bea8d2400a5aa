// Stand-in for the Unity engine: URL escaping.
using System.Text;

namespace UnityEngine;

public class WWW {
	const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

	// application/x-www-form-urlencoded as Unity writes it: space as '+', the rest as lower-case %xx.
	public static string EscapeURL(string s) {
		StringBuilder sb = new StringBuilder();
		foreach (byte b in Encoding.UTF8.GetBytes(s)) {
			if (b == ' ') sb.Append('+');
			else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
			else sb.Append((char)b);
		}
		return sb.ToString();
	}
}
