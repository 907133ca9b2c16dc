/*
 * Sends messages to the Unity console prefixed with the time, a level tag and the calling type and
 * method. A static threshold filters them, and it starts at NO_OUTPUT, so nothing is printed until
 * SetErrorLevel lowers it. Each public method calls GetCallerName itself and then Output, which
 * builds the full text before checking the threshold.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Object = System.Object;

namespace Weldaren
{
	/// <summary>
	/// デバッグ用のクラス
	/// </summary>
	public static class WeldarenLog
	{
		/// <summary>
		/// The declaration order matters because Output compares levels with &lt;=. NO_OUTPUT is
		/// last, so it suppresses everything.
		/// </summary>
		public enum ErrorLevel {
			DEBUG,
			INFO,
			WARNING,
			ERROR,
			NO_OUTPUT,
		};
		
		//ログレベルを挿引できる
		private static ErrorLevel _error_level = ErrorLevel.NO_OUTPUT;	//エラーのレベル
		
		public static void SetErrorLevel(ErrorLevel level)
		{
			_error_level = level;
		}
		
		public static void Debug()
		{
			Output(ErrorLevel.DEBUG, GetCallerName(), "");
		}
		
		public static void Debug(String format, params Object[] args)
		{
			Output(ErrorLevel.DEBUG, GetCallerName(), format, args);
		}
		
		public static void Info()
		{
			Output(ErrorLevel.INFO, GetCallerName(), "");
		}
		
		public static void Info(String format, params Object[] args)
		{
			Output(ErrorLevel.INFO, GetCallerName(), format, args);
		}
		
		public static void Warning()
		{
			Output(ErrorLevel.WARNING, GetCallerName(), "");
		}
		
		public static void Warning(String format, params Object[] args)
		{
			Output(ErrorLevel.WARNING, GetCallerName(), format, args);
		}
		
		public static void Error()
		{
			Output(ErrorLevel.ERROR, GetCallerName(), "");
		}
		
		public static void Error(String format, params Object[] args)
		{
			Output(ErrorLevel.ERROR, GetCallerName(), format, args);
		}
		
		private static void Output(ErrorLevel level, String caller, String format, params Object[] args)
		{
			string errorLevelTag = "";
			switch (level)
			{
			case ErrorLevel.DEBUG:
				errorLevelTag = "Debug";
				break;
			case ErrorLevel.INFO:
				errorLevelTag = "Info";
				break;
			case ErrorLevel.WARNING:
				errorLevelTag = "Warning";
				break;
			case ErrorLevel.ERROR:
				errorLevelTag = "Error";
				break;
			}
			
			DateTime dt = DateTime.Now;
			// A warning logged at 09:05:03 starts with "09:05:03 Warning" followed by the caller's
			// type and method.
			String prefix = String.Format("{0:d2}:{1:d2}:{2:d2} {3} {4}", dt.Hour, dt.Minute, dt.Second, errorLevelTag, caller);
			
			String formated = prefix + " " + StringFormatSafe(format, args);
			
			switch (level)
			{
			case ErrorLevel.DEBUG:
				// DEBUG is printed only when the threshold is DEBUG itself.
				if (_error_level == ErrorLevel.DEBUG)
					UnityEngine.Debug.Log(formated);
				break;
			case ErrorLevel.INFO:
				// With the threshold at WARNING, Info is dropped while Warning and Error are
				// printed.
				if (_error_level <= ErrorLevel.INFO)
					UnityEngine.Debug.Log(formated);
				break;
			case ErrorLevel.WARNING:
				if (_error_level <= ErrorLevel.WARNING)
					UnityEngine.Debug.LogWarning(formated);
				break;
			case ErrorLevel.ERROR:
				if (_error_level <= ErrorLevel.ERROR)
					UnityEngine.Debug.LogError(formated);
				break;
			}
		}
		
		private static String GetCallerName()
		{
			StackTrace stackTrace = new StackTrace(false);
			if (stackTrace.FrameCount < 3)
				return "Unknown";
			
			// Frame 0 is this method and frame 1 is the public logging method, so frame 2 is the
			// code that asked to log.
			return stackTrace.GetFrame(2).GetMethod().ReflectedType + ":" + stackTrace.GetFrame(2).GetMethod().Name;
		}
		
		private static String StringFormatSafe(String format, Object[] args)
		{
			// With no arguments, the format is returned unchanged, so a plain message containing
			// braces never reaches String.Format.
			if (args.Length <= 0)
				return format;
			
			return String.Format(format, args);
		}
	}
}
