using System;
using System.Security.Cryptography;
using System.Text;

public static class Utils
{
	/// <summary>
	/// MD5 of the string's UTF-8 bytes, as lowercase hex (a file name safe for any URL).
	/// </summary>
	public static string ToHash(string s)
	{
		using(MD5 md5 = MD5.Create())
			return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLowerInvariant();
	}
}
