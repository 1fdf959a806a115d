/*
 * Does exact arithmetic on non-negative whole numbers stored as decimal digit strings, so counts
 * like total! / (num! (total − num)!) never overflow an int. A combination is built from
 * factorials, which are repeated multiplications, followed by one division. Multiplication sums
 * shifted partial products through GetStringAdd. Long division repeatedly compares, multiplies and
 * subtracts a running remainder. Digits are handled one character at a time, and most results have
 * leading zeros trimmed down to a single digit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

public class StringCalculation : Util.Singleton<StringCalculation>
{
    /// <summary>
    /// 所有可能組合Num
    /// </summary>
    /// <returns></returns>
    public string GetCombination(int total, int num)
    {
        //組合等於(total!)/(num!(total-num)!)
        string a = GetStringMultiply(GetFactorial(num), GetFactorial(total - num));
        // With total 5 and num 2, the line above gives 2! × 3! = "12", this line gives 5! = "120",
        // and the division returns "10"; a num above total gives a negative argument, whose
        // factorial is taken as "1".
        string b = GetFactorial(total);
        return GetStringDivide(b, a);
    }
    /// <summary>
    /// 階層的遞迴
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public string GetFactorial(int num)
    {
        // Zero and negative input end the recursion with "1", so GetFactorial(3) builds "3" × ("2"
        // × ("1" × "1")) = "6", recursing num levels deep.
        if (num <= 0)
            return "1";
        return GetStringMultiply(num.ToString(), GetFactorial(num-1));
    }
    /// <summary>
    /// 字串除法
    /// </summary>
    /// <param name="dividend">被除數和</param>
    /// <param name="divisor"></param>
    /// <returns></returns>
    public string GetStringDivide(string dividend, string divisor)
    {
        // The first argument's digits are brought down one at a time and the second argument is
        // the value divided by; charNum3 is the running remainder, rowReturn the quotient digits,
        // countIndex the latest quotient digit and index the next digit to bring down.
        List<char> charNum = dividend.ToCharArray().ToList();
        List<char> charNum2 = divisor.ToCharArray().ToList();
        List<char> charNum3 = new List<char>();
        List<char> rowReturn = new List<char>();
        int countIndex = -1;
        int index = 0;
        while (index != charNum.Count)
        {
            try
            {
                // Brings down digits until the remainder reaches the second argument, writing a
                // '0' quotient digit for each. When digits run out first, charNum[index] throws
                // and the empty catch ends the loop with the remainder still smaller. A remainder
                // below the value before each digit stays below ten times it afterwards, so every
                // quotient digit is 0 to 9. A second argument of zero adds no digit, leaving
                // countIndex at -1, so rowReturn[countIndex] throws.
                while(CompareTwoStringNum(GetListToString(charNum3), GetListToString(charNum2)) < 0)
                {
                    charNum3.Add(charNum[index]);
                    rowReturn.Add('0');
                    countIndex++;
                    index++;
                }
            }
            catch
            {
            }
            // The quotient digit becomes the largest i whose multiple of the value does not exceed
            // the remainder; if even one times is too large, the '0' written above stays.
            for (int i = 1; CompareTwoStringNum(GetListToString(charNum3), GetStringMultiply(divisor, i.ToString())) >= 0; i++)
            {
                rowReturn[countIndex] = Convert.ToChar(i.ToString());
            }
            // Subtracting digit × value leaves the new remainder, and a '0' digit subtracts "0".
            // Example "120" / "12": the first pass brings down "12", digit 1, remainder "0"; the
            // second brings down "0", digit 0; rowReturn is 0,1,0, which trims to "10".
            charNum3 = GetStringSub(GetListToString(charNum3), GetStringMultiply(GetListToString(charNum2), rowReturn[countIndex].ToString())).ToList();
        }
        // Keeps at least one digit, so "5" / "12" returns "0".
        while (rowReturn[0] == '0'
            && rowReturn.Count > 1)
        {
            rowReturn.RemoveAt(0);
        }
        var charToString = new string[rowReturn.Count];
        for (int j = 0; j < rowReturn.Count; j++)
        {
            charToString[j] = rowReturn[j].ToString();
        }

        return string.Join("", charToString);
    }
    /// <summary>
    /// 字串扣掉 0 01 刪掉0
    /// </summary>
    /// <param name="cNum"></param>
    /// <returns></returns>
    public string GetListToString(List<char> cNum)
    {
        // An empty list reads as "0"; leading zeros are removed from the caller's own list,
        // keeping one digit.
        if (cNum.Count == 0)
        {
            return "0";
        }
        while (cNum[0] == '0'
            && cNum.Count > 1)
        {
            cNum.RemoveAt(0);
        }
        var charToString = new string[cNum.Count];
        for (int j = 0; j < cNum.Count; j++)
        {
            charToString[j] = cNum[j].ToString();
        }

        return string.Join("", charToString);
    }
    /// <summary>
    /// list乘法消兩兩oo
    /// </summary>
    /// <param name="nums"></param>
    /// <param name="isRecursion"></param>
    /// <returns></returns>
    public string GetStringMultiply(List<string> nums, bool isRecursion = false)
    {
        string retnum = "";
        // Only recursive calls drop the head, after the caller has already read nums[0] (C#
        // evaluates arguments left to right), so each element is multiplied once and the passed
        // list ends up empty: [a, b] gives a × (b × "1"), and an empty list gives "1".
        if (isRecursion)
        {
            nums.RemoveAt(0);
        }
        if (nums.Count > 0)
        {
            retnum = GetStringMultiply(nums[0], GetStringMultiply(nums, true));
        }
        else
        {
            return "1";
        }
        return retnum;
    }
    /// <summary>
    /// 兩個字串用多項式運算
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public string GetStringMultiply(string num1, string num2)
    {
        List<string> retValue = new List<string>();
        char[] charNum = num1.ToCharArray();
        char[] charNum2 = num2.ToCharArray();
        // Each digit of num2, taken from the right, multiplies all of num1 into one partial
        // product, and the partial products are summed at the end.
        int x = charNum.Length - 1, y = charNum2.Length - 1, carry = 0;
        for (int i = y; i >= 0; i--)
        {
            List<char> charNum3 = new List<char>();
            // Digits are collected least significant first, so these zeros pad the low end, one
            // per place this digit of num2 sits left of its last digit; for "12" × "34" the digit
            // 3 yields "360".
            for (int cI = i; cI < charNum2.Length - 1; cI++)
            {
                charNum3.Add('0');
            }
            for (int j = x; j >= 0; j--)
            {
                int sum = (Convert.ToInt32(charNum[j].ToString()) * Convert.ToInt32(charNum2[i].ToString())) + carry;
                carry = sum > 9 ? sum / 10 : 0;
                charNum3.Add(sum > 9 ? Convert.ToChar((sum % 10).ToString()) : Convert.ToChar(sum.ToString()));
            }

            StringBuilder strBuilder = new StringBuilder();
            // The carry is at most 8 (9 × 9 + 8 = 89), so it becomes one extra leading digit.
            if(carry > 0)
            {
                strBuilder.Append(carry.ToString());
            }
            for(int s = charNum3.Count - 1; s >= 0; s--)
            {
                strBuilder.Append(charNum3[s]);
            }
            retValue.Add(strBuilder.ToString());
            // Clearing the carry keeps it from leaking into the next partial product.
            carry = 0;
        }
        return GetStringAdd(retValue);
    }
    /// <summary>
    /// 字串相加
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public string GetStringAdd(List<string> num)
    {
        List<char[]> stringChars = new List<char[]>();
        foreach(string item in num)
        {
            stringChars.Add(item.ToCharArray());
        }
        // All numbers are summed column by column from the right, with index counting places from
        // the right; hadover records whether any number still has digits further left, and the
        // loop stops after the last such column.
        int nextNum = 0;
        int index = 1;
        bool hadover;
        List<string> strList = new List<string>();
        var builder = new StringBuilder();
        do
        {
            int tmpNum = 0;
            hadover = false;
            for (int i = 0; i < num.Count; i++)
            {
                int cIndex = stringChars[i].Length - index;
                tmpNum += cIndex < 0 ? 0 : Convert.ToInt32(stringChars[i][cIndex].ToString());
                hadover |= cIndex > 0;
            }
            index++;
            strList.Add(((tmpNum + nextNum) % 10).ToString());
            nextNum = (tmpNum + nextNum) / 10;
            // The final carry is stored as a whole string; with many summands it can exceed 9, and
            // the element-wise reversal below still keeps its digits in order. Example "36" +
            // "120": columns give 6, 5, 1, producing "156".
            if(nextNum > 0 && !hadover)
            {
                strList.Add(nextNum.ToString());
            }
        } while (hadover);
        for (int i = strList.Count - 1; i >= 0; i--)
        {
            builder.Append(strList[i]);
        }
        var cNum = builder.ToString().ToCharArray().ToList();
        
        // Trims leading zeros down to one, so a partial product such as "00" comes back as "0".
        while (cNum[0] == '0'
            && cNum.Count > 1)
        {
            cNum.RemoveAt(0);
        }
        var charToString = new string[cNum.Count];
        for (int j = 0; j < cNum.Count; j++)
        {
            charToString[j] = cNum[j].ToString();
        }

        return string.Join("", charToString);
    }
    /// <summary>
    /// 字串相減
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public string GetStringSub(string num1, string num2)
    {
        int subOver = 0;
        // Returns null when num1 has fewer digits, or when its leading digit is below num2's after
        // padding; the division above passes only a remainder at least as large as num2.
        if(num1.Length < num2.Length)
        {
            return null;
        }
        num2 = num2.PadLeft(num1.Length, '0');
        char[] charNum = num1.ToCharArray();
        char[] charNum2 = num2.ToCharArray();
        if (Convert.ToInt32(charNum[0].ToString()) < Convert.ToInt32(charNum2[0].ToString()))
        {
            return null;
        }
        List<char> charNum3 = new List<char>();
        // Subtracts digit by digit from the right, with subOver as the borrow; results are stored
        // least significant first, so trailing entries are leading zeros. "100" − "1" pads to
        // "001", yields 9, 9, 0 and trims to "99".
        for (int j = charNum.Length - 1; j >= 0; j--)
        {
            if ((Convert.ToInt32(charNum[j].ToString()) - subOver) >= Convert.ToInt32(charNum2[j].ToString()))
            {
                charNum3.Add(Convert.ToChar((Convert.ToInt32(charNum[j].ToString()) - subOver - Convert.ToInt32(charNum2[j].ToString())).ToString()));
                subOver = 0;
            }
            else
            {
                charNum3.Add(Convert.ToChar((Convert.ToInt32(charNum[j].ToString()) - subOver + 10 - Convert.ToInt32(charNum2[j].ToString())).ToString()));
                subOver = 1;
            }
        }
        while (charNum3[charNum3.Count - 1] == '0' 
            && charNum3.Count > 1)
        {
            charNum3.RemoveAt(charNum3.Count - 1);
        }
        var strBuilder = new StringBuilder();
        for (int j = charNum3.Count - 1; j >= 0; j--)
        {
            strBuilder.Append(charNum3[j]);
        }

        return strBuilder.ToString();
    }
    /// <summary>
    /// 字串比較為負數 字串1<字串2
    /// 正數 字串1大於字串2
    /// 零 字串1和字串2相同
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public int CompareTwoStringNum(string num1, string num2)
    {
        int retValue = 0;
        List<char> charNum = num1.ToCharArray().ToList();
        List<char> charNum2 = num2.ToCharArray().ToList();
        // Leading zeros are ignored, so "007" equals "7"; an empty string throws here because
        // there is no element 0.
        while(charNum[0] == '0'
            && (charNum.Count > 1))
        {
            charNum.RemoveAt(0);
        }
        while(charNum2[0] == '0'
            && charNum2.Count > 1)
        {
            charNum2.RemoveAt(0);
        }
        // After trimming, more digits means larger; equal lengths compare digit characters left to
        // right, whose character order matches numeric order, giving -1, 0 or 1.
        if(charNum.Count > charNum2.Count)
        {
            retValue = 1;
        }
        else if(charNum.Count < charNum2.Count)
        {
            retValue = -1;
        }
        else
        {
            for(int i=0; i<charNum2.Count; i++)
            {
                if(charNum[i] != charNum2[i])
                {
                    retValue = charNum[i] > charNum2[i] ? 1 : -1;
                    break;
                }
            }
        }
        return retValue;
    }
}
