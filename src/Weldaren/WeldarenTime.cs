using System;

namespace Weldaren
{
	//--------------------
	// 時間
	//--------------------
	/// <summary>
	/// 時間を取得する
	/// </summary>
	public static class WeldarenTime
	{
		/// <summary>
		/// データの日付をWeldarenの日付に変換する
		/// </summary>
		/// <param name="date">変換時間</param>
		/// <returns>変換後の時間データ</returns>
		public static string ChangeToWeldarenDate(DateTime date)
		{
			string result = String.Empty;
			// Example: 5 Mar 2024 at 7:08:09 gives "2024-03-05 07:08:09". No time zone is written.
			result = String.Format ("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
			return result;
		}

		/// <summary>
		/// 時間類を変換する
		/// </summary>
		/// <param name="date_str">変換する時間文字列</param>
		/// <returns></returns>
		public static DateTime ChangeToDateTime(string date_str = "1970-01-01 00:00:00")
		{
			// DateTime.Parse uses the current culture and throws on input it cannot parse. The
			// default is the Unix epoch.
			return DateTime.Parse(date_str);
		}
	}
}
