/*
 * Returns a string unchanged if Int32.Parse accepts it, and otherwise returns "1". For example,
 * "42" stays "42", while "abc", null or an overflowing number gives "1".
 */
using System;

namespace CalraDex.Utils
{
    class StringUtil
    {
        /// <summary>
        /// 文字列がもし数字でなければ1を返しておく
        /// </summary>
        /// <returns></returns>
        public static string checkStringIsNumOrNot(string str)
        {
            try
            {
                Int32.Parse(str);
            }
            catch
            {
                return "1";
            }
            return str;
        }
    }
}
