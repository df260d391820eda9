/*
 * Stores arrays and vectors in PlayerPrefs as one delimited string per key and reads them back.
 * Numeric and bool arrays are joined with '|' and parsed per element; string arrays use a chosen
 * separator, '\n' by default; a Vector3 is a three-float array. Setters write nothing and return
 * false for an empty array or when SetString throws, and getters return an empty array for a
 * missing key, or in the default overloads an array of defaultSize copies of defaultValue.
 */
using UnityEngine;
using System;
using System.Text;

public static class PlayerPrefsX 
{
	
	public static bool SetVector3(string key, Vector3 vector) 
	{
		// Stored as x|y|z, so GetVector3 reads it back with GetFloatArray.
		return (PlayerPrefsX.SetFloatArray(key, new[] {vector.x, vector.y, vector.z}));
	}
	
	public static Vector3 GetVector3(string key) 
	{
		float[] floatArray = PlayerPrefsX.GetFloatArray(key);
		
		// A missing key gives an empty array, so this returns Vector3.zero; values past the third
		// are ignored.
		if (floatArray.Length < 3) 
		{
			return Vector3.zero;
		}
		
		return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
	}
	
	public static bool SetBoolArray(string key, params bool[] boolArray) 
	{
		if (boolArray.Length == 0) 
		{ 
			return false; 
		}
		
		StringBuilder stringBuilder = new StringBuilder();
		
		// Every element but the last gets a trailing '|', so {true, false} becomes "True|False".
		for (int i = 0; i < boolArray.Length - 1; i++) 
		{
			stringBuilder.Append(boolArray[i]).Append("|");
		}
		
		stringBuilder.Append(boolArray[boolArray.Length - 1]);

		try 
		{
			PlayerPrefs.SetString(key, stringBuilder.ToString());
		}
		
		catch (Exception) 
		{
			return false;
		}
		
		return true;
	}
	
	public static bool[] GetBoolArray(string key) 
	{
		if (PlayerPrefs.HasKey(key)) 
		{
			// "|"[0] is the char '|'; Convert.ToBoolean accepts the "True"/"False" text that
			// Append(bool) writes.
			string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
			
			bool[] boolArray = new bool[stringArray.Length];
			
			for (int i = 0; i < stringArray.Length; i++) 
			{
				boolArray[i] = Convert.ToBoolean(stringArray[i]);
			}
			
			return boolArray;
		}
		
		return new bool[0];
	}
	
	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) 
	{
		// When the key exists its stored length wins and defaultSize is ignored.
		if (PlayerPrefs.HasKey(key))
		{
			return (PlayerPrefsX.GetBoolArray(key));
		}
		
		bool[] boolArray = new bool[defaultSize];
		
		for (int i = 0; i < defaultSize; i++) 
		{
			boolArray[i] = defaultValue;
		}
		
		return boolArray;
	}
	
	public static bool SetIntArray(string key, params int[] intArray) 
	{
		if (intArray.Length == 0) 
		{ 
			return false; 
		}
		
		StringBuilder stringBuilder = new StringBuilder();
		
		for (int i = 0; i < intArray.Length - 1; i++) 
		{
			// Example: SetIntArray("k", 3, 4, 5) stores "3|4|5", and GetIntArray("k") returns {3,
			// 4, 5}.
			stringBuilder.Append(intArray[i]).Append("|");
		}
		
		stringBuilder.Append(intArray[intArray.Length - 1]);

		try 
		{
			PlayerPrefs.SetString(key, stringBuilder.ToString());
		}
		
		catch (Exception) 
		{
			return false;
		}
		
		return true;
	}
	
	public static int[] GetIntArray(string key) 
	{
		if (PlayerPrefs.HasKey(key)) 
		{
			string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
			
			int[] intArray = new int[stringArray.Length];
			
			for (int i = 0; i < stringArray.Length; i++) 
			{
				// A non-numeric element makes Convert.ToInt32 throw FormatException.
				intArray[i] = Convert.ToInt32(stringArray[i]);
			}
			
			return intArray;
		}
		
		return new int[0];
	}
	
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize) 
	{
		if (PlayerPrefs.HasKey(key)) 
		{
			return (PlayerPrefsX.GetIntArray(key));
		}
		
		int[] intArray = new int[defaultSize];
		
		for (int i = 0; i < defaultSize; i++) 
		{
			intArray[i] = defaultValue;
		}
		
		return intArray;
	}
	
	public static bool SetFloatArray(string key, params float[] floatArray)
	{
		if (floatArray.Length == 0) 
		{ 
			return false;
		}
		
		StringBuilder stringBuilder = new StringBuilder();
		
		for (int i = 0; i < floatArray.Length - 1; i++) 
		{
			// Append(float) and Convert.ToSingle both use the current culture, so values read back
			// as written only while the culture stays the same.
			stringBuilder.Append(floatArray[i]).Append("|");
		}
		
		stringBuilder.Append(floatArray[floatArray.Length - 1]);

		try 
		{
			PlayerPrefs.SetString(key, stringBuilder.ToString());
		}
		
		catch (Exception) 
		{
			return false;
		}
		
		return true;
	}
	
	public static float[] GetFloatArray(string key) 
	{
		if (PlayerPrefs.HasKey(key)) 
		{
			string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
			
			float[] floatArray = new float[stringArray.Length];
			
			for (int i = 0; i < stringArray.Length; i++) 
			{
				floatArray[i] = Convert.ToSingle(stringArray[i]);
			}
			
			return floatArray;
		}
		
		return new float[0];
	}
	
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize) 
	{
		if (PlayerPrefs.HasKey(key))
		{
			return (PlayerPrefsX.GetFloatArray(key));
		}
		
		float[] finalArray = new float[defaultSize];
		
		for (int i = 0; i < defaultSize; i++) 
		{
			finalArray[i] = defaultValue;
		}
		
		return finalArray;
	}
	
	public static bool SetStringArray(string key, char separator, params string[] stringArray)
	{
		if (stringArray.Length == 0) 
		{ 
			return false;
		}
		
		try 
		{
			// Elements are not escaped: one containing the separator comes back as several
			// elements.
			PlayerPrefs.SetString(key, String.Join(separator.ToString(), stringArray));
		}
		
		catch (Exception) 
		{ 
			return false;
		}
		
		return true;
	}
	
	public static bool SetStringArray(string key, params string[] stringArray)
	{
		// Newline is the default separator, matched by the reading overloads that take no
		// separator.
		if (!PlayerPrefsX.SetStringArray(key, '\n', stringArray)) 
		{ 
			return false;
		}
		
		return true;
	}
	
	public static string[] GetStringArray(string key, char separator)
	{
		if (PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key).Split(separator);
		}
		
		return new string[0];
	}
	
	public static string[] GetStringArray(string key)
	{
		if (PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key).Split('\n');
		}
		
		return new string[0];
	}
	
	public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize) 
	{
		if (PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key).Split(separator);
		}
		
		string[] stringArray = new string[defaultSize];
		
		for (int i = 0; i < defaultSize; i++) 
		{
			stringArray[i] = defaultValue;
		}
		
		return stringArray;
	}
	
	public static string[] GetStringArray(string key, string defaultValue, int defaultSize) 
	{
		return (PlayerPrefsX.GetStringArray(key, '\n', defaultValue, defaultSize));
	}
	
}
