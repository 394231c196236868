using System;
using System.Text;

/// <summary>
/// The save format's encoding: text is kept as Base64 of its UTF-8 bytes, and Decode reverses it.
/// </summary>
public static class MD5Code
{
    public static string Encode(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string Decode(string code)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(code));
    }
}
