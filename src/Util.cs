/*
 * Static helpers: a shuffle driven by cryptographic random bytes, conversions between a
 * 768-unit-tall layout and screen pixels, a cash formatter and a hex colour parser.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

public class Util
{
    public static void Shuffle<T>(List<T> list)
    {
        RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
        int n = list.Count;
        while (n > 1)
        {
            byte[] box = new byte[1];
            // Redraws any byte at or above the largest multiple of n not over 255, so box[0] % n
            // is uniform over 0..n-1; for example, with n of 10 only bytes 0 to 249 are kept.
            do provider.GetBytes(box);
            while (!(box[0] < n * (Byte.MaxValue / n)));
            int k = (box[0] % n);
            n--;
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
    

    public static Vector3 GetScreenPos(Vector3 pos)
    {
        Vector2 p = new Vector2(pos.x, pos.y);
        // Both axes scale by screen height alone, which keeps proportions; at a height of 1536 a
        // layout value of 100 becomes 200, and GetWorldPos reverses this.
        p = p / 768.0f * Screen.height;
        return new Vector3(p.x, p.y, pos.z);
    }

    public static Vector3 GetWorldPos(Vector3 pos)
    {
        Vector2 p = new Vector2(pos.x, pos.y);
        p = p / Screen.height * 768.0f;
        return new Vector3(p.x, p.y, pos.z);
    }

    public static float GetScreenPos(float pos)
    {
        return pos / 768.0f * Screen.height;
    }

    public static float GetWorldPos(float pos)
    {
        return pos  / Screen.height * 768.0f;
    }

    public static string GetCash(int cash)
    {
        string str = cash.ToString();
        string result = string.Empty;

        int counter = 0;
        // Walks the digits from the right and puts a dot before every third one unless it is the
        // leading digit, so 1234567 becomes 1.234.567.
        for (int i = str.Length - 1; i >= 0; i--)
        {
            result = "" + str[i] + "" + result;
            if (++counter == 3 && i > 0)
            {
                result = "." + result;
                counter = 0;
            }
        }

        return result;
    }

    public static Color HexToColor(string hex)
    {
        // Expects at least six hex characters in RR GG BB order with no leading #; alpha is fixed
        // at 255, so FF8000 gives opaque (255, 128, 0).
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }
}
