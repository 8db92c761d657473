/*
 * Packs named float, int and bool values into one checksummed Base64 string, kept in PlayerPrefs
 * and sent to cloud save. All calls share the static mDict, so initialize must run before any
 * begin, save or load call. Saving runs saveBegin, then the save calls, then saveEnd, which joins
 * the pairs, encodes them, adds a sum and encodes again. Loading reverses that in
 * convertSaveToDictionary, and the load methods then read typed values with defaults. sLocalSave
 * holds the last packed string that was written or read from PlayerPrefs without error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class StorageBase
{
    /// <summary>
    /// extractSum always takes exactly this many trailing characters as the sum.
    /// </summary>
    private const int nSumLength = 6;

    private const string mPrefsKey = "unovWvwvWvmwvp3f93f";
    private const char mSeparator = ';';

    private static Dictionary<string, string> mDict = null;

    private static string sLocalSave = string.Empty;

    // [KEY]; [VAL]; [KEY]; [VAL]; [KEY]; [VAL]
    private static string dictionaryToString(Dictionary<string, string> dict_)
    {
        string ret = string.Empty;
        foreach (KeyValuePair<string, string> kvp in dict_)
        {
            ret += kvp.Key + mSeparator + kvp.Value + mSeparator;
        }
        return ret;
    }

    // Inverse of dictionaryToString
    private static bool stringToDictionary(Dictionary<string, string> dict_, string input_)
    {
        if (dict_ == null) return false;
        if (string.IsNullOrEmpty(input_)) return false;

        // Process the message with splits
        dict_.Clear();
        // TrimEnd removes the final separator, so "a;1;" splits into ["a","1"] instead of leaving
        // an empty last element.
        string[] arr = input_.TrimEnd(mSeparator).Split(mSeparator);
        int i;
        int arr_length = arr.Length;
        if (arr_length % 2 != 0)
        {
            KitDebugInfo.e("String splits not even: " + arr_length);
            return false;
        }
        for (i = 0 ; i < arr_length ; i += 2) 
        {
            // A repeated key makes Add throw ArgumentException, which convertSaveToDictionary
            // catches and reports as failure.
            dict_.Add(arr[i], arr[i + 1]);
        }

        return true;
    }

    private static string encToBase64(string str_)
    {
        byte[] ba = Encoding.UTF8.GetBytes(str_);
        return Convert.ToBase64String(ba);
    }

    private static string decFromBase64(string str_)
    {
        byte[] ba = Convert.FromBase64String(str_);
        return Encoding.UTF8.GetString(ba);
    }

    // "Secure" sum
    public static string makeSum(string str_)
    {
        int sum = 0;
        int i, iTop;
        for (i = 0 , iTop = str_.Length ; i < iTop;  i++)
        {
	        sum += (int)str_[i];
        }
        return sum.ToString("x" + nSumLength.ToString());
    }

    private static string insertSum(string input_str_, string intput_sum_)
    {
        return (input_str_ + intput_sum_);
    }

    private static void extractSum(string input_, ref string output_str_, ref string output_sum_)
    {
        // Input shorter than six characters throws ArgumentOutOfRangeException, which the caller
        // catches.
        output_str_ = input_.Substring(0, input_.Length - nSumLength);
        output_sum_ = input_.Substring(input_.Length - nSumLength);
    }


    public static void initialize()
    {
        mDict = new Dictionary<string, string>();
    }


    /////////////////////////////
    // IMPORTANT UNION METHODS //
    /////////////////////////////
    public static bool convertSaveToDictionary(Dictionary<string, string> pDict_, string save_)
    {
        if (pDict_ == null) return false;
        if (string.IsNullOrEmpty(save_)) return false;

        try
        {
            string str = string.Empty;
            string str_with_key = string.Empty;
            string sum_embedded = string.Empty;
            string sum_calc = string.Empty;


            /////////////////////////////
            // DECODE AND SPLIT STRING //
            /////////////////////////////
            save_ = decFromBase64(save_);
            // The sum covers the inner Base64 text, not the decoded pairs. A mismatch returns
            // false before the dictionary is cleared, so its earlier contents survive.
            extractSum(save_, ref str_with_key, ref sum_embedded);

            sum_calc = makeSum(str_with_key);
            if (sum_calc != sum_embedded)
            {
                return false;
            }


            //////////////////////////////////////
            // DECODE AGAIN, WITHOUT HASH STUFF //
            //////////////////////////////////////
            str = decFromBase64(str_with_key);
            return stringToDictionary(pDict_, str);
        }
        catch (Exception e)
        {
            KitDebugInfo.e("convertSaveToDictionary: error: " + e.Message);
            return false;
        }
    }

    public static void saveBegin()
    {
        mDict.Clear();
    }

    public static void saveFloat(string id_, float data_)
    {
        // The invariant culture always writes '.' as the decimal point, which matches the parse in
        // loadFloat.
        mDict.Add(id_, data_.ToString(CultureInfo.InvariantCulture.NumberFormat));
    }

    public static void saveInt(string id_, int data_)
    {
        // Each id may be added only once between saveBegin calls, because Add throws on a repeated
        // key.
        mDict.Add(id_, data_.ToString());
    }

    public static void saveBool(string id_, bool data_)
    {
        mDict.Add(id_, (data_ ? "1" : "0"));
    }

    public static void saveEnd()
    {
        try
        {
            string str = string.Empty;
            string save_str = string.Empty;
            string save_sum = string.Empty;
            string save = string.Empty;


            //////////////////////
            // JOIN AND ENCODE //
            //////////////////////
            str = dictionaryToString(mDict);
            save_str = encToBase64(str);
            save_sum = makeSum(save_str);
            save = insertSum(save_str, save_sum);


            /////////////
            // ENCODE //
            ////////////
            save = encToBase64(save);


            //////////////
            // TO CLOUD //
            //////////////
            PluginCloudSave.saveToCloud(save);


            /////////
            // LOCAL //
            ///////////
            PlayerPrefs.SetString(mPrefsKey, save);


            // Gets set after save is completed.
            sLocalSave = save;
        }
        catch (Exception e)
        {
            KitDebugInfo.e("saveEnd: error: " + e.Message);
        }
    }

    public static void loadBegin()
    {
        // A missing key gives an empty string, which convertSaveToDictionary rejects.
        string packed_str = PlayerPrefs.GetString(mPrefsKey);

        // Only keep the local save when it could be read successfully
        if (convertSaveToDictionary(mDict, packed_str))
        {
            sLocalSave = packed_str;
        }
    }

    public static void loadBegin(string save_)
    {
        // Loads an external string, such as a cloud copy, into mDict without changing sLocalSave.
        convertSaveToDictionary(mDict, save_);
    }

    public static float loadFloat(string id_, float default_if_not_found_)
    {
        // A missing id returns the default. A value that is present but malformed throws a
        // FormatException, which is not caught here.
        if (!mDict.ContainsKey(id_)) return default_if_not_found_;
        float f = float.Parse(mDict[id_], CultureInfo.InvariantCulture.NumberFormat);
        return f;
    }

    public static int loadInt(string id_, int default_if_not_found_)
    {
        if (!mDict.ContainsKey(id_)) return default_if_not_found_;
        int i = int.Parse(mDict[id_]);
        return i;
    }

    public static bool loadBool(string id_, bool default_if_not_found_)
    {
        if (!mDict.ContainsKey(id_)) return default_if_not_found_;
        // Only a stored 1 counts as true; any other integer gives false.
        bool b = ((int.Parse(mDict[id_]) == 1) ? true : false);
        return b;
    }

    public static void loadEnd()
    {
    }

    public static string getLocalSave()
    {
        // Stays empty until a save completes or a local load succeeds.
        return sLocalSave;
    }

    public static bool validateLoadString(string data_)
    {
        // Rejects only null or empty strings. It neither decodes the string nor checks its sum.
        if (string.IsNullOrEmpty(data_)) return false;

        return true;
    }

}
