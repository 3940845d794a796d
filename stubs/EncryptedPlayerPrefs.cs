// Stand-in for the EncryptedPlayerPrefs helper the game used (a small replacement written from its
// callers): Get/Set Int, Float and String kept in UnityEngine.PlayerPrefs under the same key, with a
// check value beside it under "<key>_check". A value whose check is missing or does not match reads
// as the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public const string CheckSuffix = "_check";

	private const string Salt = "Telletix";

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(key + CheckSuffix, Check("int", key, value.ToString(CultureInfo.InvariantCulture)));
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		if (!PlayerPrefs.HasKey(key)) {
			return defaultValue;
		}
		int value = PlayerPrefs.GetInt(key, defaultValue);
		return IsValid(key, "int", value.ToString(CultureInfo.InvariantCulture)) ? value : defaultValue;
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.SetString(key + CheckSuffix, Check("float", key, FloatText(value)));
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		if (!PlayerPrefs.HasKey(key)) {
			return defaultValue;
		}
		float value = PlayerPrefs.GetFloat(key, defaultValue);
		return IsValid(key, "float", FloatText(value)) ? value : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		value = value ?? string.Empty;
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + CheckSuffix, Check("string", key, value));
	}

	public static string GetString(string key, string defaultValue = "")
	{
		if (!PlayerPrefs.HasKey(key)) {
			return defaultValue;
		}
		string value = PlayerPrefs.GetString(key, defaultValue);
		return IsValid(key, "string", value) ? value : defaultValue;
	}

	private static bool IsValid(string key, string type, string valueText)
	{
		return PlayerPrefs.GetString(key + CheckSuffix, string.Empty) == Check(type, key, valueText);
	}

	// The float's exact bits, so the check does not depend on how it is printed.
	private static string FloatText(float value)
	{
		return BitConverter.SingleToInt32Bits(value).ToString(CultureInfo.InvariantCulture);
	}

	private static string Check(string type, string key, string valueText)
	{
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Salt + "\n" + type + "\n" + key + "\n" + valueText));
		return Convert.ToHexString(hash, 0, 8);
	}
}
