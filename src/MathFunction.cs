using UnityEngine;

public class MathFunction : MonoBehaviour {
    #region Start()
    /// Use this for initialization
    void Start()
    {

    }
    #endregion

    #region Update()
    /// Update is called every frame, if the MonoBehaviour is enabled
    /// Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region InsertionSorter
    /// <summary>
    /// Insert numbers saome like Insert four cards into the cards manually.
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static void InsertionSorter(int[] list)
    {
        // Sorts in place in ascending order; equal values keep their order. Arrays of length 0 or
        // 1 are left as they are.
        for (int i = 1; i < list.Length; i++)
        {
            int currentNum = list[i];
            int currentIndex = i;
            while ((currentIndex > 0) && (list[currentIndex - 1] > currentNum))
            {
                list[currentIndex] = list[currentIndex - 1];
                currentIndex--;
            }
            list[currentIndex] = currentNum;
        }
    }
    #endregion

    #region ExtractNumberFromString
    /// <summary>
    /// 提取字符串中的数字
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int ExtractNumberFromString(string str)
    {
        int number = 0;
        string numStr = null;
        // Joins all digits into one number. Example: "a1b23" gives 123. No digits gives 0, and
        // more than 10 digits can overflow.
        char[] letters = str.ToCharArray();
        foreach (char letter in letters)
        {
            if (letter >= '0' && letter <= '9')
            {
                numStr += letter;
            }
        }
        if (numStr != null)
        {
            number = int.Parse(numStr);
        }
        return number;
    }
    #endregion

    #region ExtractNameFromString
    /// <summary>
    /// 提取字符串里面的所有数字字符
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ExtractNameFromString(string str)
    {
        // Returns null, not an empty string, when there are no digits.
        string numStr = null;
        char[] letters = str.ToCharArray();
        foreach (char letter in letters)
        {
            if (letter >= '0' && letter <= '9')
            {
                numStr += letter;
            }
        }
        return numStr;
    }
    #endregion
}
