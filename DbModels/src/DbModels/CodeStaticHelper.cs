/*
 * String extension helpers for code generation: they turn capitalized words into separated names,
 * turn underscore names into capitalized ones, strip a repeated prefix from the start of a line,
 * and deep-copy objects. ToWord builds on ToSeparate and lowercases its output, while the other
 * methods stand alone. Clone goes through JSON text, so it copies only what Newtonsoft.Json
 * serializes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LYPUtils.Common;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;

namespace DbModels
{
    /// <summary>
    /// 代码生成器静态方法
    /// </summary>
    public static class CodeStaticHelper
    {
        /// <summary>
        /// 转换为MySql数据库列
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToSeparate(this string str, string SepChar)
        {
            // Spaces are removed before scanning, so "User Name" is handled like "UserName"; a
            // null str throws a NullReferenceException here.
            str = str.Replace(" ", "");

            StringBuilder strTransferResult = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                if (char.IsUpper(str[i]))
                {
                    if (i != 0)
                    {
                        // Later capitals keep their case and get the separator in front:
                        // ToSeparate("UserName", "_") gives "user_Name", and two capitals in a row
                        // each get one, so "ID" becomes "i_D".
                        strTransferResult.Append(SepChar + str[i]);
                    }
                    else
                    {
                        // A leading capital is lowercased and gets no separator in front of it.
                        strTransferResult.Append(str[i].ToString().ToLower());
                    }
                }
                else
                {
                    strTransferResult.Append(str[i]);
                }
            }
            return strTransferResult.ToString();
        }


        /// <summary>
        /// 转换为驼峰命名法
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToTitleCase(this string str)
        {
            string[] ss = str.Split('_');
            string result = ""; 
            foreach (string s in ss)
            {
                // Empty pieces from leading, trailing or doubled underscores are skipped, so
                // "__user__name" gives "UserName"; letters after the first keep their case, so
                // "user_NAME" gives "UserNAME".
                if (s.Length == 0) continue;
                result += char.ToUpper(s[0]) + s.Substring(1);
            }
            return result;
        }

        /// <summary>
        /// 转换为单词单词效果冲，用于存储过程，不然规则太乱，无法比较识别，只能以空格分隔
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToWord(this string str)
        {
            // Example: "UserName" becomes "user Name" in ToSeparate and "user name" after
            // lowercasing.
            return str.ToSeparate(" ").ToLower();    //小写形式
        }

        /// <summary>
        /// 替换第一行前缀的字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="replaceStr"></param>
        /// <returns></returns>
        public static string ReplaceFirstRowStr(this string str, string replaceStr)
        {
            // Matches replaceStr against the start of str one character at a time, letting one tab
            // and then one space be skipped before each character, and repeats the whole pattern
            // until a character fails; reLen counts the characters consumed so far.
            char[] chars = replaceStr.ToCharArray();
            int reLen = 0;
            while (true)
            {
                foreach (var c in chars)
                {
                    // Each end-of-string check returns an empty string once all of str is
                    // consumed, so the index never runs past the end; an empty str with a
                    // non-empty replaceStr also returns empty here.
                    if (reLen == str.Length) return string.Empty;
                    if (str[reLen] == '\t') reLen++;    //制表符分隔
                    if (reLen == str.Length) return string.Empty;
                    if (str[reLen] == ' ') reLen++;     //空格分隔
                    if (reLen == str.Length) return string.Empty;
                    if (str[reLen] == c) reLen++;       //其他特殊字符指定
                    else
                    {
                        // On the first mismatch, everything consumed so far is cut off, including
                        // whitespace skipped just before it: with str "// // x" and replaceStr
                        // "//", the method consumes "//", then " //", then " ", stops at "x" and
                        // returns "x".
                        return str.Remove(0, reLen);
                    }
                    if (reLen == str.Length) return string.Empty;
                }
                // With an empty replaceStr the inner loop never runs, so this returns str
                // unchanged instead of looping forever.
                if(replaceStr.Length == 0) return str;
            }
        }

        /// <summary>
        /// 克隆自己
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T Clone<T>(this T obj) where T : class
        {
            // Nulls are left out of the JSON, so a member that is null in obj comes back with
            // whatever value the type's constructor or initializer gives it. Members that
            // Newtonsoft.Json skips, such as [JsonIgnore] or non-public ones, are not copied
            // either.
            string oJson = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
            // The result is a new instance built by deserialization; a null obj serializes to
            // "null" and gives back null.
            T t = JsonConvert.DeserializeObject<T>(oJson);
            return t;
        }
        
    }
}
