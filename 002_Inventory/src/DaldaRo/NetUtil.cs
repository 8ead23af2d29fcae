/*
 * Holds packet-size limits and passes log text to a LogDelegate given through Create; Log and
 * LogException do nothing until Create has been called.
 */
using System;
using System.Runtime;

namespace DaldaRo {
	public class NetUtil {
		/// <summary>
		/// Allows 10000 bytes on top of CommonHeader.HeaderSize.
		/// </summary>
		public static int MaxPacketSize = (10000 + CommonHeader.HeaderSize);
		public static readonly int DefaultRecvBufferSize = 20000;


		private static LogDelegate LogD = null;
		public static void Create(LogDelegate ld)
		{
			LogD = ld;
		}
		
		public static void Log(string str)
		{
			if(LogD!=null)
			{
				LogD(str);
			}
		}
		
		public static void LogException(Exception ex)
		{
			if(LogD!=null)
			{
				LogD(String.Format("Exception  Message : {0}\r\n Source : {1}\r\n StackTrace : {2}\r\n", ex.Message, ex.Source, ex.StackTrace));
			}	
		}
	}

}
