/*
 * A key-sorted string map of request parameters that can sign itself. Create starts an instance as
 * a copy of G2144PCSDKAPI.SDKGlobalParas, and callers add fields with TryAdd. ToFormData or
 * GetPostString then compute the signature with MD5Encrypt, which also rebuilds the unsigned query
 * string held in mPostBuilder.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

[Serializable]
public class SDKPostData : SortedDictionary<string, string>
{
    public static System.Security.Cryptography.MD5 Md5 = System.Security.Cryptography.MD5.Create();
    public const string AppKey = "YOUR_APP_KEY";
    public const string AppSecret = "YOUR_APP_SECRET";
    public const string OptionFormat = "{0}={1}";
    string md5;
    StringBuilder mPostBuilder = new StringBuilder();
    StringBuilder builder = new StringBuilder();

    public SDKPostData()
    {

    }

    /// <summary>
    /// A null or empty source gives an empty map, so calling Create before InitSDKGlobalParas
    /// produces no global fields.
    /// </summary>
    public SDKPostData(SDKPostData pairs)
    {
        Clear();
        // no pairs, return.
        if (pairs == null || pairs.Count == 0)
            return;
        foreach (var pair in pairs)
            TryAdd(pair.Key, pair.Value);
    }

    public static SDKPostData Create()
    {
        return new SDKPostData(G2144PCSDKAPI.SDKGlobalParas);
    }

    public Dictionary<string, string> ToFormData()
    {
        Dictionary<string, string> result = new Dictionary<string, string>(this);
        md5 = this.MD5Encrypt();
        result.AddOrReplace("access_token", md5);
        return result;
    }

    public string GetPostString()
    {
        // MD5Encrypt must run first: it resets mPostBuilder to the joined pairs, and only after
        // that is the token appended.
        md5 = this.MD5Encrypt();
        mPostBuilder.Append("&access_token=" + md5);
        return mPostBuilder.ToString();
    }

    /// <summary>
    /// Unlike Add, these overloads overwrite an existing key instead of throwing.
    /// </summary>
    public void TryAdd(string key, int value)
    {
        string v;
        if (TryGetValue(key, out v))
            this[key] = value.ToString();
        else
            base.Add(key, value.ToString());
    }

    public void TryAdd(string key, long value)
    {
        string v;
        if (TryGetValue(key, out v))
            this[key] = value.ToString();
        else
            base.Add(key, value.ToString());
    }

    public void TryAdd(string key, string value)
    {
        string v;
        if (TryGetValue(key, out v))
            this[key] = value;
        else
            base.Add(key, value);
    }

    //MD5加密+加签[备注:供外部调用]
    public string MD5Encrypt()
    {
        builder.Clear();
        mPostBuilder.Clear();
        foreach(var item in this)
        {
            if (string.IsNullOrEmpty(item.Key) || string.IsNullOrEmpty(item.Value))
                continue;
            
            // SortedDictionary iterates by key, so pairs join in key order, and pairs with an
            // empty key or value are skipped; the length check puts '&' before every pair except
            // the first, so {a:1,b:2} gives "a=1&b=2".
            if (builder.Length > 1)
                builder.Append("&");
            builder.AppendFormat(OptionFormat, item.Key, item.Value);
        }

        mPostBuilder = builder.DeepClone();
        
        //加签-附加APPSECERT
        builder.Append(AppSecret);
        
        // The digest covers the joined pairs with AppSecret appended directly and no separator,
        // while mPostBuilder keeps the string without the secret.
        md5 = G2144PCSDKHelper.MD5Encrypt(builder.ToString());
        
        return md5; 
    }
}
