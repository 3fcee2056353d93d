/*
 * Splits a time in seconds into whole minutes, seconds and hundredths, each found by flooring, and
 * formats each as two-digit text. The constructor caches the integer parts, while the text methods
 * recompute them from the stored time.
 */
using UnityEngine;

public class Test2_TimeConverter  
{
	int minute;
	int second;
	int millisecond_p100;
	float time;

	public Test2_TimeConverter(float time)
	{
		minute=GetMinute(time);
		second=GetSecond(time);
		millisecond_p100=GetMilliSecond_Per100(time);
		this.time=time;
	}

	public int Minute
	{
		get
		{
			return minute;
		}
	}

	public int Second
	{
		get
		{
			return second;
		}
	}

	public int MilliSecond_P100
	{
		get
		{
			return millisecond_p100;
		}
	}

	/// <summary>
	/// For 75.25 seconds, this gives 01:15'25.
	/// </summary>
	public string GetAllText()
	{
		return _GetMinuteText(time) + ":" + _GetSecondText(time) + "\'" + _GetMilliSecondText(time);
	}

	public string GetMinuteText()
	{
		return _GetMinuteText(time);
	}

	public string GetSecondText()
	{
		return _GetSecondText(time);
	}

	public string GetMilliSecondText()
	{
		return _GetMilliSecondText(time); 
	}
	
	/// <summary>
	/// Each part is padded to two digits and only the last two are kept, so 125 minutes prints as
	/// "25".
	/// </summary>
	string _GetMinuteText(float time)
	{
		string txt=GetMinute(time).ToString("00");
		return txt.Substring(txt.Length-2);
	}
	
	string _GetSecondText(float time)
	{
		string txt=GetSecond(time).ToString("00");
		return txt.Substring(txt.Length-2);
	}
	
	string _GetMilliSecondText(float time)
	{
		string txt=GetMilliSecond_Per100(time).ToString("00");
		return txt.Substring(txt.Length-2);
	}

	int GetMinute(float time)
	{
		return (int)Mathf.Floor(time / 60.0f);
	}

	int GetSecond(float time)
	{
		return (int)Mathf.Floor(time - GetMinute(time) * 60);
	}

	/// <summary>
	/// The hundredths come from the remainder after whole minutes and seconds: 75.25 gives minute
	/// 1, second 15 and 25 hundredths.
	/// </summary>
	int GetMilliSecond_Per100(float time)
	{
		return (int)Mathf.Floor(100.0f * (time - GetMinute(time) * 60 - GetSecond(time)));
	}


}
