/*
 * Static helpers used across the game: random map points, time and timestamp strings, e-mail and
 * nickname text checks, MD5 hex digests, StreamingAssets URLs, recursive folder copy, and Android
 * frame-rate and resolution setup. Members keep no state of their own except the System.Random
 * used by GetRandomNumber, so they can be called in any order. The Android members either call
 * Java through JNI or build jar URLs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions; 
using System.Security.Cryptography; 
using UnityEngine;
using System.IO;

/// <summary>
/// 描述：Demo用工具箱
/// </summary>
public static class Utils
{
    static System.Random random = new System.Random();

    //将屏幕坐标（通过Input.getPosition()获取）转换至NGUI坐标
    public static Vector3 ScreenPos_to_NGUIPos(Vector2 screenPos)
    {
        return new Vector3(screenPos.x - Screen.width / 2f, screenPos.y - Screen.height / 2f, 0);
    }

    //获取地图的随机坐标
    public static Vector3 RandomMapPos()
    {
        // Each axis picks 0 to 1199 and flips its sign on a coin toss, so x and z fall in
        // −1199..1199 with y fixed at 0, and zero is twice as likely as any other value.
        int rain_x = UnityEngine.Random.Range(0, 1200);
        int rain_z = UnityEngine.Random.Range(0, 1200);

        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            rain_x = -rain_x;
        }

        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            rain_z = -rain_z;
        }

        return new Vector3(rain_x, 0, rain_z);    
    }

    /// <summary>
    /// Returns pos followed by its eight neighbours two units away in x and z, in this order: z±2,
    /// x±2, then the four diagonals, with y unchanged.
    /// </summary>
    public static List<Vector3> NieLatticeData(Vector3 pos)
    {
        List<Vector3> ls = new List<Vector3>();

        ls.Add(pos);

        ls.Add(new Vector3(pos.x, pos.y, pos.z + 2));
        ls.Add(new Vector3(pos.x, pos.y, pos.z - 2));

        ls.Add(new Vector3(pos.x - 2, pos.y, pos.z));
        ls.Add(new Vector3(pos.x + 2, pos.y, pos.z));


        ls.Add(new Vector3(pos.x - 2, pos.y, pos.z + 2));
        ls.Add(new Vector3(pos.x - 2, pos.y, pos.z - 2));

        ls.Add(new Vector3(pos.x + 2, pos.y, pos.z + 2));
        ls.Add(new Vector3(pos.x + 2, pos.y, pos.z - 2));

        return ls;
    }


    /// <summary>
    /// Formats seconds as two-digit minutes:seconds, so 125 gives "02:05". Minutes wrap modulo 60
    /// only above 60, so 3600 gives "60:00" but 3725 gives "02:05", and negative input stays
    /// "00:00".
    /// </summary>
    public static string GetTimeStr(int time)
    {
        string strHour = "00", strMin = "00", strSec = "00";
        int sec = time % 60;
        int min = time / 60;
        int hour = 0;

        if (min > 60)
        {
            hour = min / 60;
            min = min % 60;
        }

        if (hour > 0 && hour < 10)
        {
            strHour = "0" + hour;
        }
        else if (hour >= 10)
        {
            strHour = string.Empty + hour;
        }

        if (min >= 0 && min < 10)
        {
            strMin = "0" + min;
        }
        else if (min >= 10)
        {
            strMin = string.Empty + min;
        }  
        if (sec >= 0 && sec < 10)
        {
            strSec = "0" + sec;
        }
        else if (sec >= 10)
        {
            strSec = string.Empty + sec;
        }

        return strMin + ":" + strSec;
    }

    /// <summary>
    /// 用于多方通信的预防时间验证,返回秒与毫秒拼接的字符串
    /// </summary>
    /// <returns></returns>
    public static string GetTimeVar()
    {
        // Second and millisecond are joined without padding, so 7 s 45 ms gives "745".
        DateTime now = DateTime.Now;
        return string.Format("{0}{1}", now.Second, now.Millisecond);
    }

    //邮箱格式验证
    public static bool IsMail(string email)
    {
        // Surrounding whitespace is allowed. The local part starts with letters, digits, _ or -,
        // and the domain needs at least one dotted label plus a final part of 2 to 10 word
        // characters. A null email makes Regex.IsMatch throw.
        string patern = @"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,10})\s*$";
        return Regex.IsMatch(email, patern);
    }

    /// <summary>
    /// MD5加密
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string Md5Encryt(string str)
    {
        //将字符串转换成字节数组
        byte[] buffer = Encoding.Default.GetBytes(str);

        //加密
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // The bytes come from Encoding.Default, so a non-ASCII string can hash differently where
        // that encoding differs. The result is 32 lowercase hex characters, two per digest byte.
        byte[] md5Buf = md5.ComputeHash(buffer);
        md5.Clear();

        //转换成字符串
        StringBuilder sb = new StringBuilder();
        foreach (byte b in md5Buf)
        {
            sb.Append(b.ToString("x2"));
        }

        //返回加密的字符串
        return sb.ToString();
    }

    #region StreamingAsset读写文件

    /// <summary>
    /// 获取对应文件的StreamingAssets路径
    /// </summary>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public static string GetStreamingAssetUrl(string assetName)
    {
        // Builds a jar:file URL into the assets folder of the package at Application.dataPath, the
        // form Android players use for StreamingAssets.
        return string.Format("jar:file://{0}!/assets/{1}", Application.dataPath, assetName);
    }

    /// <summary>
    /// 判断StreamingAssets文件是否存在
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static bool IfStreamingFileExists(string fileName)
    {
        using (WWW www = new WWW(GetStreamingAssetUrl(fileName)))
        {
            while (!www.isDone) { }
            return string.IsNullOrEmpty(www.error);
        }
    }

    #endregion

    /// <summary>
    /// 字符是否是数字或字母
    /// </summary>
    public static bool IsNumberOrEnglish(char ch)
    {
        // Returns false only for CJK unified ideographs 4E00–9FA5, Hangul syllables AC00–D7A3 and
        // Katakana phonetic extensions 31F0–31FF. Digits, Latin letters, punctuation and every
        // other character return true.
        return !((ch >= '\u4E00' && ch <= '\u9FA5') || (ch >= '\uAC00' && ch <= '\uD7A3') || (ch >= '\u31F0' && ch <= '\u31FF'));
    }

    /// <summary>
    /// 获取字符串指定字符的数量
    /// </summary>
    public static int CountOfNotNumberOrEnglish(String str)
    {
        // A null string throws.
        int count = 0;
        for (int i = 0, lenght = str.Length; i < lenght; i++)
        {
            if (!IsNumberOrEnglish(str[i]))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 昵称不能存在的字符
    /// </summary>
    static string[] _nickNameCantString = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", " " };

    static int _nickNameLengthMin = 2;
    static int _nickNameLengthMax = 12;

    /// <summary>
    /// 判断字符串是否包含特殊符号
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool IsContainIllegalSymbols(string text)
    {
        // Only the plain space is skipped; other separators such as U+3000 still count. Underscore
        // is punctuation, so "a_b" returns true while "a b" returns false.
        char[] chars = text.ToCharArray();

        int count = chars.Length;
        for (int i = 0; i < count; i++)
        {
            char c = chars[i];
            if (c == ' ')
            {
                continue;
            }

            if (Char.IsPunctuation(c) || Char.IsSeparator(c) || Char.IsSymbol(c) || Char.IsControl(c))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判断字符串是否包含特殊符号
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool IsContainSpecialCharacters(string text)
    {
        char[] chars = text.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            // Characters from 4E00 to 9FBB pass directly, and anything else must be a letter or
            // number, so a space or "_" returns true.
            if (chars[i] >= 0x4E00 && chars[i] <= 0x9FBB)
            {
                continue;
            }

            if (!Char.IsNumber(chars[i]) && !Char.IsLetter(chars[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取现在时间的时间戳
    /// </summary>
    /// <param name="bflag"></param>
    /// <returns></returns>
    public static string GetTimeStamp(bool bflag = true)
    {
        // Convert.ToInt64 rounds to the nearest whole unit, ties to even, rather than truncating,
        // so 1.6 seconds since the epoch gives "2".
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        string str = string.Empty;
        if (bflag)
            str = Convert.ToInt64(ts.TotalSeconds).ToString();
        else
            str = Convert.ToInt64(ts.TotalMilliseconds).ToString();

        return str;
    }    

    #region 类扩展
    public static void DestroySingleton<T>() where T : Component
    {
        // Only the first active T found is removed, and Destroy takes its whole GameObject at the
        // end of the frame.
        T instance = GameObject.FindObjectOfType<T>();
        if (instance != null)
        {
            GameObject.Destroy(instance.gameObject);
        }
    }
    #endregion

    public static void DirectoryCopy(string sourceDirName, string destDirName)
    {
        DirectoryInfo dir = new DirectoryInfo(sourceDirName);

        // The destination is created if it is missing, but the source must exist or GetFiles
        // throws.
        if (!Directory.Exists(destDirName))
        {
            Directory.CreateDirectory(destDirName);
        }

        FileInfo[] files = dir.GetFiles();
        foreach (FileInfo file in files)
        {
            string temppath = Path.Combine(destDirName, file.Name);
            
            // Overwrite is false, so a file already present in the destination makes CopyTo throw
            // and stops the copy part-way.
            file.CopyTo(temppath, false);

        }

        DirectoryInfo[] dirs = dir.GetDirectories();
        foreach (DirectoryInfo subDir in dirs)
        {
            string temppath = Path.Combine(destDirName, subDir.Name);

            DirectoryCopy(subDir.FullName, temppath);
        }
    }

    public static byte[] EncodeByteArray(byte[] src)
    {
        return src;
    }

    #region Timer

    public static int getSDKInt()
    {
        // Reads android.os.Build.VERSION.SDK_INT through JNI, so this works only in an Android
        // player.
        using (AndroidJavaClass ver = new AndroidJavaClass("android.os.Build$VERSION"))
        {
            return ver.GetStatic<int>("SDK_INT");
        }
    }

    public static void SetFrameRate()
    {
        if (getSDKInt() >= 25)
        {
            // vSync is turned off first because Unity ignores targetFrameRate while vSync is on.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
            Time.fixedDeltaTime = 1f / 60f;
            Time.maximumDeltaTime = 0.41666666f;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
            Time.fixedDeltaTime = 1f / 60f;
            Time.maximumDeltaTime = 0.41666666f;

        }
    }

    public static bool isOldDevice()
    {
        if (getSDKInt() >= 25)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    #endregion

    #region ScreenResolution 

    public static void SetQualityScreen()
    {   
        // Only screens wider than 1000 pixels are reduced, to 70% of the current resolution in
        // full screen at 60 Hz, so 1080×2340 becomes 756×1638.
        if (Screen.width > 1000)
        {
            Resolution res = Screen.currentResolution;
            float _rate = 0.7f;

            Screen.SetResolution((int)(res.width * _rate), (int)(res.height * _rate), true, 60);
        }
    }

    private static void IphoneResolution()
    {
        Screen.SetResolution(828, 1472, true, 60);
    }

    private static void IpadResolution()
    {
        Screen.SetResolution(768, 1024, true, 60);
    }

    #endregion

    public static float GetRandomNumber(float minimum, float maximum)
    {
        // NextDouble is in [0, 1), so the result lies in [minimum, maximum). For example, minimum
        // 2 and maximum 4 with 0.5 drawn gives 3.
        return (float)random.NextDouble() * (maximum - minimum) + minimum;
    }
}
