using UnityEngine;
using Weldaren;

namespace Weldaren
{
	//--------------------
	// プラットフォーム
	//--------------------
	/// <summary>
	/// 所得しているプラットフォームを返す
	/// </summary>
	public class WeldarenPlatform
	{
		private static int _platform_id = 0;

		/// <summary>
		/// プラットフォームを所得する
		/// </summary>
		/// <returns>プラットフォームのIDを返す</returns>
		public static int GetPlatformId()
		{
			// Always returns 2, whatever the stored value was.
			_platform_id = 2;
			return _platform_id;
		}
	}
}
