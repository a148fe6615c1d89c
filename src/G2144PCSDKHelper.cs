/*
 * String helpers for request signing: they build a sorted, percent-encoded query string from a
 * dictionary and produce lowercase hex MD5 digests in 32- or 16-character form.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

public class G2144PCSDKHelper
{
    //排序+编码
    public static string GetSortedParas(Dictionary<string, string> dic)
    {
        //1.排序
        dic = dic.OrderBy(key => key.Key).ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);
        
        //2.编码
        StringBuilder builder = new StringBuilder(1024);
        // Pairs with null or empty values are dropped, so {b:"x y", a:"1", c:""} gives
        // "a=1&b=x%20y" once the trailing ampersand is trimmed.
        foreach (KeyValuePair<string, string> para in dic.Where(para => !string.IsNullOrEmpty(para.Value)))
            builder.AppendFormat("{0}={1}&", Uri.EscapeDataString(para.Key), Uri.EscapeDataString(para.Value));

        return builder.ToString().TrimEnd('&');
    }

    //PC-SDK 32位MD5加密-静态函数-默认采用UTF-8编码
    public static string MD5Encrypt(string input)
    {
        return MD5Encrypt(input, new System.Text.UTF8Encoding());
    }

    /// <summary>
    /// PC-SDK MD5加密
    /// </summary>
    /// <param name="length"> 默认32位</param>
    public static string MD5Encrypt(string input, int length)
    {
        string md5Str = MD5Encrypt(input, new System.Text.UTF8Encoding());
        if (length == 16)
        {
            // The 16-character form is the middle of the 32-character digest, characters 8 through
            // 23.
            md5Str = md5Str.Substring(8, 16);
        }
        return md5Str;
    }


    //PC-SDK 32位MD5加密-静态函数
    public static string MD5Encrypt(string input, Encoding encode)
    {
        // Null or empty input yields null instead of the digest of an empty string.
        if (string.IsNullOrEmpty(input))
            return null;

        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

        //生成
        byte[] source = md5.ComputeHash(encode.GetBytes(input));

        //组装
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < source.Length; i++)
        {
            // Each of the 16 hash bytes becomes two lowercase hex digits, giving 32 characters.
            builder.Append(source[i].ToString("x2"));
        }

        return builder.ToString();
    }
}
