/*
 * Shared helpers with no state of their own, reached through one lazily created instance. They
 * turn int and string lists into LitJson arrays or delimited strings. They convert between
 * DateTime and second or millisecond counts from a 1970 epoch taken in local time. They also
 * format seconds as hh:mm:ss, do RSA encryption with XML-format keys and Base64 text, and make
 * random colours. No method depends on another having been called first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 对于一些不涉及全局变量，又没法通过扩展方法实现的静态通用方法，可以放在这里
/// </summary>
public class StaticFunction
{
	private static StaticFunction instance;

	/// <summary>
	/// Created on first access and reused after that.
	/// </summary>
	public static StaticFunction Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new StaticFunction();
			}
			return instance;
		}
	}

	/// <summary>
	/// 构造函数私有，对类进行实例化的时候就不会调用公共的构造函数
	/// </summary>
	private StaticFunction()
	{

	}

	/// <summary>
	/// 将一个Int类型的List转换为JsonData类型的数组
	/// </summary>
	/// <returns></returns>
	public JsonData GetJsonDataArrayFromList(List<int> list)
	{
		JsonData array = new JsonData();
		// Setting the type first means an empty list still gives a JSON array.
		array.SetJsonType(JsonType.Array);
		for (int i = 0; i < list.Count; i++)
		{
			// Each step appends a placeholder at position i and then overwrites it with the
			// element, so indices follow the list order.
			array.Add(i);
			array[i] = list[i];
		}
		return array;
	}

	/// <summary>
	/// 将一个String类型的List转换为JsonData类型的数组
	/// </summary>
	/// <returns></returns>
	public JsonData GetJsonDataArrayFromList(List<string> list)
	{
		JsonData array = new JsonData();
		array.SetJsonType(JsonType.Array);
		for (int i = 0; i < list.Count; i++)
		{
			array.Add(i);
			array[i] = list[i];
		}
		return array;
	}

	/// <summary>
	/// 将一个int类型的list通过指定的字符分隔符连成一个字符串
	/// </summary>
	/// <returns></returns>
	public string JoinListWithChar(List<int> list, char ch)
	{
		// A null list gives an empty string.
		if (list == null)
		{
			return "";
		}
		string str = "";
		// A separator follows every element but the last: [1,2,3] with ',' gives "1,2,3", and an
		// empty list gives "".
		for (int i = 0; i < list.Count; i++)
		{
			if (i == list.Count - 1)
			{
				str = str + list[i];
			}
			else
			{
				str = str + list[i] + ch;
			}
		}
		return str;
	}

	/// <summary>
	/// 将一个string类型的list通过指定的字符分隔符连成一个字符串
	/// </summary>
	/// <returns></returns>
	public string JoinListWithChar(List<string> list, char ch)
	{
		string str = "";
		// Joins strings the same way: ["a","b"] with ';' gives "a;b".
		for (int i = 0; i < list.Count; i++)
		{
			if (i == list.Count - 1)
			{
				str = str + list[i];
			}
			else
			{
				str = str + list[i] + ch;
			}
		}
		return str;
	}

	/// <summary>
	/// 将System.DateTime时间格式转换为时间戳格式,转为秒
	/// </summary>
	/// <returns></returns>
	public int ConvertDateTimeToInt(System.DateTime time)
	{
		DateTime startTime = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, 0), TimeZoneInfo.Local);    //当地时区
		// A tick is 100 ns, so dividing the tick difference by 10,000,000 gives whole seconds,
		// with any fraction cut off.
		int timeStamp = (int)((time.Ticks - startTime.Ticks) / 10000000);   //除10000000调整为10位
		return timeStamp;
	}

	/// <summary>
	/// 将时间戳格式转换为System.DateTime时间格式，按秒传进去
	/// </summary>
	/// <returns></returns>
	public DateTime ConvertIntToDateTime(int timeStamp)
	{
		DateTime startTime = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, 0), TimeZoneInfo.Local);    //当地时区
		// Widened to long before multiplying, so 10,000,000 ticks per second cannot overflow int
		// arithmetic.
		long lTime = (long)timeStamp * (long)10000000;
		TimeSpan toNow = new TimeSpan(lTime);
		DateTime time = startTime.Add(toNow);
		return time;
	}

	/// <summary>
	/// 将System.DateTime时间格式转换为时间戳格式
	/// </summary>
	/// <returns></returns>
	public long ConvertDateTimeToLong(System.DateTime time)
	{
		DateTime startTime = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, 0), TimeZoneInfo.Local);    //当地时区
		// A millisecond is 10,000 ticks.
		long m = (time.Ticks - startTime.Ticks) / 10000;    //除10000调整为13位
		return m;
	}

	/// <summary>
	/// 将时间戳格式转换为System.DateTime时间格式,按毫秒
	/// </summary>
	/// <returns></returns>
	public DateTime ConvertLongToDateTime(long timeStamp)
	{
		DateTime startTime = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, 0), TimeZoneInfo.Local);    //当地时区
		// Reverses ConvertDateTimeToLong: milliseconds times 10,000 ticks, added to the same local
		// epoch.
		long lTime = (long)timeStamp * (long)10000;
		TimeSpan toNow = new TimeSpan(lTime);
		DateTime time = startTime.Add(toNow);
		return time;
	}

	/// <summary>
	/// 获取剩余时间的字符串，输入参数是秒
	/// </summary>
	/// <returns></returns>
	public string GetRemainTimeString(int remainTime)
	{
		// Negative input shows as "00:00:00".
		if (remainTime < 0)
		{
			remainTime = 0;
		}
		// 3725 gives hour 1, minute (3725 − 3600) / 60 = 2 and seconds 5, so "01:02:05". Hours do
		// not wrap at 24, so 90000 gives "25:00:00".
		int hour = remainTime / 3600;
		int minute = (remainTime - hour * 3600) / 60;
		int seconds = remainTime % 60;
		string hourString = hour.ToString();
		if (hour < 10)
		{
			hourString = "0" + hour;
		}
		string minuteString = minute.ToString();
		if (minute < 10)
		{
			minuteString = "0" + minute;
		}
		string secondsString = seconds.ToString();
		if (seconds < 10)
		{
			secondsString = "0" + seconds;
		}
		return hourString + ":" + minuteString + ":" + secondsString;
	}

	/// <summary>
	/// The key is the XML form produced by GetKey. Passing false selects PKCS#1 v1.5 padding, and
	/// the data length is limited by the key size.
	/// </summary>
	public byte[] RSAEncrypt(byte[] data, string publicKey)
	{
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
		rsa.FromXmlString(publicKey);
		return rsa.Encrypt(data, false);
	}

	// RSA字符串 公钥加密
	public string RSAEncrypt(string strText, string strPublicKey)
	{
		using (RSACryptoServiceProvider rsaEncrypt = new RSACryptoServiceProvider())
		{
			rsaEncrypt.FromXmlString(strPublicKey);
			byte[] PlainTextBArray;
			byte[] CypherTextBArray;
			string result;
			PlainTextBArray = Encoding.UTF8.GetBytes(strText);
			CypherTextBArray = rsaEncrypt.Encrypt(PlainTextBArray, false);
			result = Convert.ToBase64String(CypherTextBArray);
			return result;
		}
	}

	// RSA字符串 私钥解密
	public string RSADecrypt(string strEntryText, string strPrivateKey)
	{
		byte[] dataByte;
		byte[] decryptDataByte;
		string resultString;
		using (RSACryptoServiceProvider rsaDecrypt = new RSACryptoServiceProvider())
		{
			rsaDecrypt.FromXmlString(strPrivateKey);
			dataByte = Convert.FromBase64String(strEntryText);
			decryptDataByte = rsaDecrypt.Decrypt(dataByte, false);
			resultString = Encoding.UTF8.GetString(decryptDataByte);
			return resultString;
		}
	}

	/// <summary>
	/// Each call makes a new key pair. PublicKey holds only the public parameters for RSAEncrypt,
	/// and PrivateKey also holds the private ones that RSADecrypt needs.
	/// </summary>
	public Dictionary<string, string> GetKey()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
		//公钥
		dictionary.Add("PublicKey", rsa.ToXmlString(false));
		//私钥
		dictionary.Add("PrivateKey", rsa.ToXmlString(true));
		return dictionary;
	}

	/// <summary>
	/// 随机生成颜色（255，255，255，255）
	/// </summary>
	public Color GetRandomColor()
	{
		// The integer Range excludes its upper bound, so each channel is 0–255 and dividing by 255
		// maps it to 0–1. Alpha is random too, so the colour can be fully transparent.
		int r = UnityEngine.Random.Range(0, 256);
		int g = UnityEngine.Random.Range(0, 256);
		int b = UnityEngine.Random.Range(0, 256);
		int a = UnityEngine.Random.Range(0, 256);
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// 自定义方法
	/// </summary>
	public float FormatFloatDot2(float f)
	{
		// The float is read as a decimal of its own 7 significant digits, so 2.1 keeps its cents
		// (in float, 2.1 * 100 falls just under 210). Below the cent it truncates toward zero
		// instead of rounding, so 1.239 becomes 1.23 and -1.239 becomes -1.23.
		return ((int)((decimal)f * 100)) / 100f;
	}
}
