/*
 * Splits a comma-separated string and parses each piece with int.Parse into a new array that
 * replaces the ref argument.
 */
using System;
using System.Xml.Serialization;

public class ConfigTools
{
    public static void StrToIntArry(string data, ref int[] res)
    {
        string[] strArry = data.Split(',');
        res = new int[strArry.Length];
        for (int i = 0; i < strArry.Length; i++)
        {
            res[i] = int.Parse(strArry[i]);
        }
    }
}
