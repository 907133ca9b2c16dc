using System;
using System.Reflection;
using System.IO;
using VelbeTix;
using Weldaren;

namespace Weldaren
{
	/// <summary>
	/// Weldaren データファイルクラス
	/// </summary>
	public static class WeldarenDataFile
	{
		/// <summary>
		/// Once the image cache holds more files than this, SaveResource deletes the least recently
		/// accessed one.
		/// </summary>
		private const int MAX_IMAGE_FILE_CACHE = 100;						//イメージファイルキャッシュ数

		private const string MAIN_DIRECTORY_NAME = "Weldaren";
		private const string DATA_DIRECTORY_NAME = "data";
		private const string IMAGE_DIRECTORY_NAME = "image";
		private const string STAMP_DIRECTORY_NAME = "stamp";
		private const string FILE_EXT = ".dat";

		/// <summary>
		/// Any value other than IMAGE is stored in the stamp directory.
		/// </summary>
		public enum RES_TYPE			//リソースファイルのタイプ
		{
			IMAGE,
			STAMP,
		}

		// Weldarenで持つファイル
		private const string PATH_COGID = "cogid.dat";				//端末のCOGID
		private const string PATH_LOGIN_SESSION = "login_session.dat";	// ユーザー情報

		/// <summary>
		/// 保存用クラス
		/// </summary>
		/// <param name="src">保存元クラス</param>
		public static void SaveClass<T>(T src) where T : class
		{
			string path1 = String.Format("{0}/{1}", GetDataPath(), MAIN_DIRECTORY_NAME);
			string path2 = String.Format("{0}/{1}", path1, src.GetType().Name);
			string path3 = String.Format("{0}/{1}", path2, src.GetType().Name + FILE_EXT);
			WeldarenLog.Debug(path2 + "/" + path3);
			try
			{
				MakeDirecory(path1);
				MakeDirecory(path2);

				// OpenOrCreate does not truncate, so a shorter write leaves the old trailing bytes
				// in the file.
				FileStream fs = new FileStream(path3, FileMode.OpenOrCreate, FileAccess.ReadWrite);
				BinaryWriter fw = new BinaryWriter(fs);

				Type type = src.GetType();
				if(type.IsGenericType == true) {
					WeldarenLog.Debug("IsGenericType:");
				}

				FieldInfo[] fieldInfos = type.GetFields();
				foreach (  FieldInfo fieldInfo in fieldInfos) {
					if(type.GetField(fieldInfo.Name) == null) {
						continue;
					}
					if (fieldInfo.FieldType.IsValueType == true) {
						FileWrite(fw, fieldInfo, fieldInfo.GetValue(src));
					}
					else if (fieldInfo.FieldType.IsGenericType == true) {
						WeldarenLog.Debug("IsGenericType:" + fieldInfo.FieldType + " " + fieldInfo.Name + " :" + fieldInfo.GetValue(src));

						string field_path = path2 + "/" + fieldInfo.Name;
						if(File.Exists(field_path) == false) {
							Directory.CreateDirectory(field_path);
						}
					}
					else if (fieldInfo.FieldType.IsClass == true) {
						WeldarenLog.Debug("IsClass:" + fieldInfo.Name);
						if(type.GetField(fieldInfo.Name).GetValue(src) == null) {
							// Writes the new instance back into src, so saving changes the object
							// passed in.
							object content = Activator.CreateInstance(fieldInfo.FieldType);
							type.GetField(fieldInfo.Name).SetValue(src, content);
						}
						if(fieldInfo.FieldType == typeof(string) || fieldInfo.FieldType == typeof(DateTime) ) {
							WeldarenLog.Debug("Type:" + fieldInfo.FieldType + " " + fieldInfo.Name + " :" + fieldInfo.GetValue(src));
							FileWrite(fw, fieldInfo, fieldInfo.GetValue(src));
						} else {
						}
					}
				}
				fs.Close();

			}
			catch(Exception e) {
				throw e;
			}
		}

		/// <summary>
		/// Only long, string and DateTime are written. Other field types write nothing, so the file
		/// layout depends on which fields have those types.
		/// </summary>
		private static void FileWrite(BinaryWriter writer, FieldInfo fieldInfo, object obj) {
			if(fieldInfo.FieldType == typeof(long)) {
				writer.Write((long)obj);
			}
			else if(fieldInfo.FieldType == typeof(string)) {
				writer.Write((string)obj);
			}
			else if(fieldInfo.FieldType == typeof(DateTime)) {
				// DateTime is stored as the "yyyy-MM-dd HH:mm:ss" string, so fractions of a second
				// are lost.
				writer.Write(WeldarenTime.ChangeToWeldarenDate((DateTime)obj));
			}
		}

		/// <summary>
		/// 読込用クラス
		/// </summary>
		/// <param name="dst">読込先クラス</param>
		public static void LoadClass<T>(T dst) where T : class
		{
			string path1 = String.Format("{0}/{1}", GetDataPath(), MAIN_DIRECTORY_NAME);
			string path2 = String.Format("{0}/{1}", path1, dst.GetType().Name);
			string path3 = String.Format("{0}/{1}", path2, dst.GetType().Name + FILE_EXT);
			WeldarenLog.Debug(path2 + "/" + path3);
			try
			{
				if(Directory.Exists(path1) == false || Directory.Exists(path2) == false) {
					return;
				}

				FileStream fs = new FileStream(path3, FileMode.OpenOrCreate, FileAccess.ReadWrite);

				fs.Close();
			}
			catch(Exception e) {
				throw e;
			}
		}

		private static void AnalyzeAndSave<T>(T src, string path) where T : class
		{
		}

		private static void AnalyzeAndLoad<T>(T src, string path) where T : class
		{
		}

		/// <summary>
		/// メインディレクトリを返す
		/// </summary>
		/// <returns>The main directory path.</returns>
		private static string GetMainDirectory() {
			return String.Format("{0}/{1}", GetDataPath(), MAIN_DIRECTORY_NAME);
		}

		/// <summary>
		/// リソース格納用ディレクトリを返す
		/// </summary>
		/// <returns>The resource path.</returns>
		private static string GetResourceDirectory(RES_TYPE type) {
			string path1 = GetMainDirectory();
			string path2 = null;
			
			if(type == RES_TYPE.IMAGE) {
				path2 = String.Format("{0}/{1}", path1, IMAGE_DIRECTORY_NAME);
			} else {
				path2 = String.Format("{0}/{1}", path1, STAMP_DIRECTORY_NAME);
			}
			return path2;
		}
		
		/// <summary>
		/// リソースファイルのパスを返す
		/// </summary>
		/// <returns>The resource path.</returns>
		public static string GetResourcePath(string file, RES_TYPE type) {
			// The file name is escaped, so names containing '/' or other reserved characters stay
			// one file inside the resource directory.
			string path = String.Format("{0}/{1}", GetResourceDirectory(type), Uri.EscapeDataString(file));
			return path;
		}

		/// <summary>
		/// ディレクトリを生成する
		/// </summary>
		/// <param name="path">ディレクトリのパス</param>
		public static void MakeDirecory(string path)
		{
			try
			{
				if(Directory.Exists(path) == false) {
					Directory.CreateDirectory(path);
				}
			}
			catch(Exception e) {
				throw e;
			}

		}

		/// <summary>
		/// データパスを確認する
		/// </summary>
		/// <returns>パスがnullの場合はファイルにアクセスできない</returns>
		private static string GetDataPath()
		{
			return UnityEngine.Application.persistentDataPath;
		}


		/// <summary>
		/// 端末IDを保存する
		/// </summary>
		/// <param name="save_cog_id">COGIDを保存するかどうか</param>
		/// <param name="cog_id">COGID</param>
		public static void SaveCogId(bool save_cog_id, string cog_id)
		{
			string path1 = String.Format("{0}/{1}", GetDataPath(), MAIN_DIRECTORY_NAME);
			string path2 = String.Format("{0}/{1}", path1, DATA_DIRECTORY_NAME);
			string path3 = String.Format("{0}/{1}", path2, PATH_COGID);

			FileStream fs = null;
			BinaryWriter fw = null;
			try
			{
				MakeDirecory(path1);
				MakeDirecory(path2);

				// OpenOrCreate does not truncate, so a shorter write leaves the old trailing bytes
				// in the file.
				fs = new FileStream(path3, FileMode.OpenOrCreate, FileAccess.ReadWrite);
				fw = new BinaryWriter(fs);

				fs.Seek(0, SeekOrigin.Begin);
				
				fw.Write(save_cog_id);
				if(save_cog_id == true) {
					fw.Write(cog_id);
				} else {
					fw.Write(String.Empty);
				}

				fw.Close();
				fs.Close();
			}
			catch(Exception e) {
				if(fw != null) fw.Close();
				if(fs != null) fs.Close();
				WeldarenLog.Error(String.Empty + e.Message);
			}
		}

		/// <summary>
		/// 端末IDを読み込む
		/// </summary>
		/// <param name="save_cog_id">COGIDを保存していた場合はtrue</param>
		/// <param name="cog_id">COGID</param>
		public static void LoadCogId(ref bool save_cog_id, ref string cog_id)
		{
			string path1 = String.Format("{0}/{1}", GetDataPath(), MAIN_DIRECTORY_NAME);
			string path2 = String.Format("{0}/{1}", path1, DATA_DIRECTORY_NAME);
			string path3 = String.Format("{0}/{1}", path2, PATH_COGID);

			FileStream fs = null;
			BinaryReader fr = null;
			try
			{
				// With no file, the result defaults to save enabled with an empty ID.
				if(Directory.Exists(path1) == false || Directory.Exists(path2) == false || File.Exists(path3) == false) {
					save_cog_id = true;
					cog_id = String.Empty;
					return;
				}

				fs = new FileStream(path3, FileMode.Open, FileAccess.ReadWrite);
				fr = new BinaryReader(fs);
				fs.Seek(0, SeekOrigin.Begin);

				bool read_save_cog_id = fr.ReadBoolean();
				string read_cog_id = fr.ReadString();
				WeldarenLog.Debug("--- " + path3);
				save_cog_id = read_save_cog_id;
				if(read_save_cog_id == true) {
					cog_id = read_cog_id;
				} else {
					cog_id = String.Empty;
				}

				fr.Close();
				fs.Close();
			}
			catch(Exception e) {
				if(fr != null) fr.Close();
				if(fs != null) fs.Close();
				// A read failure also falls back to the defaults rather than leaving the caller's
				// values half set.
				save_cog_id = true;
				cog_id = String.Empty;
				WeldarenLog.Error(String.Empty + e.Message);
			}
		}


		/// <summary>
		/// ログインセッションを保存する
		/// </summary>
		/// <param name="weldarenFunc">保存するログインセッションのWeldarenFunc</param>
		public static void SaveLoginSession(WeldarenFunc weldarenFunc)
		{
			string path1 = String.Format("{0}/{1}", GetDataPath(), MAIN_DIRECTORY_NAME);
			string path2 = String.Format("{0}/{1}", path1, DATA_DIRECTORY_NAME);
			string path3 = String.Format("{0}/{1}", path2, PATH_LOGIN_SESSION);

			FileStream fs = null;
			BinaryWriter fw = null;
			try
			{
				MakeDirecory(path1);
				MakeDirecory(path2);

				fs = new FileStream(path3, FileMode.OpenOrCreate, FileAccess.ReadWrite);
				fw = new BinaryWriter(fs);

				fs.Seek(0, SeekOrigin.Begin);
				
				// 共通鍵を保存
				fw.Write(weldarenFunc.cryptCommonKey.common_key);

				// Authinfo
				fw.Write(weldarenFunc.authorization.unique_id);
				fw.Write(weldarenFunc.authorization.nickname);
				fw.Write(weldarenFunc.authorization.ca_key);
				fw.Write(weldarenFunc.authorization.cog_key);
				fw.Write(weldarenFunc.authorization.message);

				fw.Close();
				fs.Close();
			}
			catch(Exception e) {
				if(fw != null) fw.Close();
				if(fs != null) fs.Close();
				WeldarenLog.Error(String.Empty + e.Message);
			}
		}

		/// <summary>
		/// ログインセッションを読み込む
		/// </summary>
		/// <param name="weldarenFunc">取得したログインセッションの格納先WeldarenFunc</param>
		public static void LoadLoginSession(WeldarenFunc weldarenFunc)
		{
			string path1 = String.Format("{0}/{1}", GetDataPath(), MAIN_DIRECTORY_NAME);
			string path2 = String.Format("{0}/{1}", path1, DATA_DIRECTORY_NAME);
			string path3 = String.Format("{0}/{1}", path2, PATH_LOGIN_SESSION);

			FileStream fs = null;
			BinaryReader fr = null;
			try
			{
				// With no session file the target object is left unchanged.
				if(Directory.Exists(path1) == false || Directory.Exists(path2) == false || File.Exists(path3) == false) {
					return;
				}

				fs = new FileStream(path3, FileMode.Open, FileAccess.ReadWrite);
				fr = new BinaryReader(fs);
				fs.Seek(0, SeekOrigin.Begin);

				// 共通鍵を読込
				weldarenFunc.cryptCommonKey.common_key = fr.ReadString();
				weldarenFunc.aesManager.SetKey(WeldarenBase64.SafeBase64Decode(weldarenFunc.cryptCommonKey.common_key));

				// Authinfo
				weldarenFunc.authorization.unique_id = fr.ReadString();
				weldarenFunc.authorization.nickname= fr.ReadString();
				weldarenFunc.authorization.ca_key = fr.ReadString();
				weldarenFunc.authorization.cog_key = fr.ReadString();
				weldarenFunc.authorization.message = fr.ReadString();

				fr.Close();
				fs.Close();
			}
			catch(Exception e) {
				if(fr != null) fr.Close();
				if(fs != null) fs.Close();
				WeldarenLog.Error(String.Empty + e.Message);
			}
		}

		/// <summary>
		/// ログインセッションファイルを削除し、ログアウトさせる
		/// </summary>
		public static void LogoutSession()
		{
			string path1 = String.Format("{0}/{1}", GetDataPath(), MAIN_DIRECTORY_NAME);
			string path2 = String.Format("{0}/{1}", path1, DATA_DIRECTORY_NAME);
			string path3 = String.Format("{0}/{1}", path2, PATH_LOGIN_SESSION);
			try
			{
				if(Directory.Exists(path1) == false || Directory.Exists(path2) == false || File.Exists(path3) == false) {
					return;
				}

				File.Delete(path3);
			}
			catch(Exception e) {
				WeldarenLog.Error(String.Empty + e.Message);
			}
		}

		/// <summary>
		/// ログインセッションの有無を確認する
		/// </summary>
		/// <returns>ログインセッションがない場合は<value>false</value>を返す</returns>
		public static bool IsLoginSession()
		{
			string path1 = String.Format("{0}/{1}", GetDataPath(), MAIN_DIRECTORY_NAME);
			string path2 = String.Format("{0}/{1}", path1, DATA_DIRECTORY_NAME);
			string path3 = String.Format("{0}/{1}", path2, PATH_LOGIN_SESSION);

			// Only checks that the file exists, not that its contents can be read.
			if(Directory.Exists(path1) == false || Directory.Exists(path2) == false || File.Exists(path3) == false) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// リソースの有無を確認する
		/// </summary>
		/// <param name="file">確認するファイル名</param>
		/// <returns>ファイルが存在する場合は<value>true</value>を返す</returns>
		public static bool IsExistResource(string file, RES_TYPE type)
		{
			return File.Exists(GetResourcePath(file, type));
		}

		/// <summary>
		/// ローカル格納されているファイル数を返す
		/// </summary>
		/// <returns>The resource count.</returns>
		public static int ResourceCount(RES_TYPE type) {
			string[] allfiles = Directory.GetFiles(GetResourceDirectory(type),"*",SearchOption.AllDirectories);
			return allfiles.Length;
		}

		/// <summary>
		/// もっとも古いリソースファイルを返す
		/// </summary>
		/// <returns>The most oldest file.</returns>
		public static string GetMostOldestFile(RES_TYPE type) {
			string[] allfiles = Directory.GetFiles(GetResourceDirectory(type),"*",SearchOption.AllDirectories);
			// Seed value only. The first file always replaces it because of the cnt check.
			DateTime last = WeldarenTime.ChangeToDateTime();
			string oldest_file = String.Empty;

			int cnt = 0;
			foreach(string file in allfiles) {
				// Ordered by last access time rather than write time.
				DateTime now = File.GetLastAccessTime(file);
                // Returns an empty string when the directory has no files.
                if(cnt++ == 0 || last > now) {
					oldest_file = file;
					last = now;
				}
			}
			WeldarenLog.Debug("Most Oldest File:" + oldest_file);
			return oldest_file;
		}

		/// <summary>
		/// ローカルデータを保存する
		/// </summary>
		/// <param name="file">保存対象</param>
		/// <param name="bytes">保存するバイナリデータ</param>
		public static void SaveResource(string file, byte[] bytes, RES_TYPE type)
		{
			string main_dir = GetMainDirectory();
			string resource_dir = GetResourceDirectory(type);
			string resource_info = GetResourcePath(file, type);

			// File.Exists is false for a directory, so CreateDirectory runs every time. It is
			// harmless when the directory already exists.
			if(File.Exists(main_dir) == false) {
				Directory.CreateDirectory(main_dir);
			}
			if(File.Exists(resource_dir) == false) {
				Directory.CreateDirectory(resource_dir);
			}

			try
			{
				File.WriteAllBytes(resource_info, bytes);
			}
			catch(Exception e) {
				WeldarenLog.Error(String.Empty + e.Message);
				throw e;
			}

			//対象ファイルがイメージだった場合の数が決められた数より大きい場合は古いものから削除する
			if(type == RES_TYPE.IMAGE && ResourceCount(type) > MAX_IMAGE_FILE_CACHE) {
				string oldest_file = GetMostOldestFile (type);

				try
				{
					File.Delete(oldest_file);
				}
				catch(Exception e) {
					WeldarenLog.Error(String.Empty + e.Message);
					throw e;
				}
			}
		}

		/// <summary>
		/// ローカルデータを削除する
		/// </summary>
		/// <param name="file">削除対象</param>
		public static void DeleteResource(string file, RES_TYPE type)
		{
			string resource_info = GetResourcePath(file, type);
			try
			{
				File.Delete(resource_info);
			}
			catch(Exception e) {
				WeldarenLog.Error(String.Empty + e.Message);
				throw e;
			}
		}
	}
}
