/*
 * Sorts a list of ints in place with bubble, selection, insertion or quick sort. Each of the first
 * three logs the list before and after sorting through ListToString. QuickSort recurses over an
 * inclusive index range, and QuickSort_Once does the partition step for each range.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quick
{
    /// <summary>
    /// 冒泡
    /// </summary>
    /// <param name="mList"></param>
    public static void BubbleSort(List<int> mList)
    {
        Debug.Log($"排序前:{ListToString(mList)}");
        for (int i = 0; i < mList.Count - 1; i++)
        {
            // After each outer pass the largest remaining value has reached the end, so the inner
            // range shrinks by one.
            for (int j = 0; j < mList.Count - 1 - i; j++)
            {
                int temp01 = mList[j];
                int temp02 = mList[j + 1];
                if (temp01 > temp02)
                {
                    mList[j + 1] = temp01;
                    mList[j] = temp02;
                }
            }
        }

        Debug.Log($"排序后:{ListToString(mList)}");
    }

    /// <summary>
    /// 选择排序，找次小的值替换前面的数
    /// </summary>
    /// <param name="mList"></param>
    public static void SelectSort(List<int> mList)
    {
        // A null, empty or one-item list is left as it is and nothing is logged.
        if (mList == null || mList.Count < 2)
        {
            return;
        }

        Debug.Log(ListToString(mList));
        for (int i = 0; i < mList.Count - 1; i++)
        {
            int minIndex = i;
            for (int j = i + 1; j < mList.Count; j++)
            {
                // The index of the smallest value from i to the end is kept, and on ties the first
                // one wins.
                minIndex = mList[j] < mList[minIndex] ? j : minIndex;
            }

            // The old value at i swaps into minIndex.
            int temp = mList[i];
            mList[i] = mList[minIndex];
            mList[minIndex] = temp;
        }

        Debug.Log(ListToString(mList));
    }

    /// <summary>
    /// 插入排序
    /// </summary>
    /// <param name="mList"></param>
    public static void InsertionSort(List<int> mList)
    {
        if (mList == null || mList.Count < 2)
        {
            return;
        }

        Debug.Log(ListToString(mList));
        for (int i = 1; i < mList.Count; i++)
        {
            // The new item is swapped left past each larger neighbour; once it is in place, the
            // rest of the scan back to index 0 finds nothing to swap.
            for (int j = i - 1; j >= 0; j--)
            {
                if (mList[j] > mList[j + 1])
                {
                    int max = mList[j];
                    mList[j] = mList[j + 1];
                    mList[j + 1] = max;
                }
            }
        }
        Debug.Log(ListToString(mList));
    }

    /// <summary>
    /// Both bounds are inclusive, so sort a whole list with QuickSort(list, 0, list.Count - 1); a
    /// range of one item or an empty range returns at once.
    /// </summary>
    public static void QuickSort(List<int> arr, int begin, int end)
    {
        if (begin >= end) return;

        // Example: [3,1,2] partitions to [2,1,3] with the pivot 3 at index 2, and then only the
        // range 0..1 is left to sort.
        int division = QuickSort_Once(arr, begin, end);

        QuickSort(arr, begin, division - 1);
        QuickSort(arr, division + 1, end);
    }

    //分治法排序(快速排序)
    //执行一次快速排序，将分界点左边的数全部变得比分界点数小，右边的数全部变得比分界点的数大。
    private static int QuickSort_Once(List<int> arr, int begin, int end)
    {
        //确定分界点  
        int point = arr[begin];
        //向左右扫描用的量  
        int left = begin;
        // The pivot's slot at begin is free, so values move into the hole left by the other scan
        // instead of being swapped.
        int right = end;

        //当他们没有相遇的时候一直循环
        while (left < right)
        {
            //当前移动的量指向的值大于pivot指向的值的时候right减小  
            while (arr[right] >= point && left < right) right--;
            //执行到此说明arr[right]的值变得小于pivot指向的值  
            //进行值交换  
            arr[left] = arr[right];
            //当前移动的量指向的值小于或等于pivot指向的值的时候  
            while (arr[left] <= point && left < right) left++;
            //此时，arr[left]的值变得大于pivot指向的值  
            //执行值交换  
            arr[right] = arr[left];
        }

        //向左右扫描完，此时left==right扫描结束  
        //确认基准为插入的位置  
        arr[left] = point;
        //返回基准所在位置  
        return left;
    }


    /// <summary>
    /// List<int>转string
    /// </summary>
    /// <param name="mList"></param>
    /// <returns></returns>
    private static string ListToString(List<int> mList)
    {
        // Every value is followed by a comma, so [1,2] becomes "1,2,".
        string str = "";
        for (int i = 0; i < mList.Count; i++)
        {
            str += mList[i] + ",";
        }
        return str;
    }
}
