using System;
using System.Collections.Generic;

using VelbeTix;

using Weldaren;
using Weldaren.PfLib.Utility;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Weldaren
{
	/// <summary>
	/// BinaryFormatter needs the Serializable attribute on this class, and every field must also be
	/// serializable for Clone to work.
	/// </summary>
	[Serializable()]
	public class CCResult : JsonData
	{
		public const long CODE_OK = NetworkCode.SUCCESS, CODE_EXPIRED_KEY = NetworkCode.ExpiredKey;

		/// <summary>
		/// APIの名前
		/// </summary>
		public string api;

		/// <summary>
		/// 結果
		/// </summary>
		public string result;

		/// <summary>
		/// エラーコード番号
		/// </summary>
		public Int64 code;

		/// <summary>
		/// 詳細情報コード
		/// </summary>
		public string detail;


		/// <summary>
		/// 詳細情報メッセージ
		/// </summary>
		public string detail_message;

		/// <summary>
		/// 実行日時(yyyy-MM-dd [HH:mm:ss])
		/// </summary>
		public DateTime datetime;

		/// <summary>
		/// コスト（実行時間）
		/// </summary>
		public Int64 cost;

		/// <summary>
		/// 呼出もとが送りつけた値
		/// </summary>
		public Dictionary<string,string> echo;

		/// <summary>
		/// エラー情報
		/// </summary>
		public Dictionary<string,string> error;

		/// <summary>
		/// Deep copy by serializing and then deserializing, so the echo and error dictionaries are
		/// copied as well.
		/// </summary>
		public virtual Object Clone()
		{
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                // 現在のインスタンスをシリアル化する
                formatter.Serialize(ms, this);
                ms.Seek(0, SeekOrigin.Begin);
                // シリアル化したデータをオブジェクトにする
                return (formatter.Deserialize(ms));
            }
		}
	}
}
