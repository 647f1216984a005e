/*
 * Holds the arguments of one NLog call so the call can be made later. Each of the thirteen
 * constructors matches one call shape and stamps OverloadId 1–13, which tells which properties
 * were filled and which stay null. The properties hold different things depending on the shape:
 * Value is the logged object for ids 1 and 2 but the first format argument for 8–13, and Value2
 * and Value3 are the second and third format arguments.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using NLog;

namespace PRIVIVAN.DNL2.Core
{
	#region Class PRIVIVANLogInfo.
	
    internal class PRIVIVANLogInfo
	{
		public string Name { get; set;}
		public NLog.LogLevel Level  { get; set;}
		public object Value  { get; set;}
		public object Value2  { get; set;}
		public object Value3  { get; set;}
		public IFormatProvider FormatProvider  { get; set;}
		public LogMessageGenerator MessageFunc  { get; set;}
		public string Message  { get; set;}
		public Exception Exception  { get; set;}
		public object[] Args  { get; set;}

		/// <summary>
		/// Read this before anything else: for example, id 4 means only Message and Exception
		/// apply, and id 7 means Message with the Args array.
		/// </summary>
		public int OverloadId { get; set;}

		public PRIVIVANLogInfo(string name, NLog.LogLevel level, object value)
		{
			Name = name;
			Level = level;
			Value = value;
			OverloadId = 1;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, IFormatProvider formatProvider, object value)
		{
			Name = name;
			Level = level;
			FormatProvider = formatProvider;
			Value = value;
			OverloadId = 2;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, LogMessageGenerator messageFunc)
		{
			Name = name;
			Level = level;
			MessageFunc = messageFunc;
			OverloadId = 3;
		}
        /// <summary>
        /// With a string and an Exception this overload wins over id 9, since Exception is the more
        /// specific type.
        /// </summary>
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, [Localizable(false)] string message, Exception exception)
		{
			Name = name;
			Level = level;
			Message = message;
			Exception = exception;
			OverloadId = 4;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, IFormatProvider formatProvider, [Localizable(false)] string message, params object[] args)
		{
			Name = name;
			Level = level;
			FormatProvider = formatProvider;
			Message = message;
			Args = args;
			OverloadId = 5;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, [Localizable(false)] string message)
		{
			Name = name;
			Level = level;
			Message = message;
			OverloadId = 6;
		}
        /// <summary>
        /// A single non-array argument binds to id 9 instead, because the normal form beats the
        /// params expansion; with no extra arguments id 6 is chosen.
        /// </summary>
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, [Localizable(false)] string message, params object[] args)
		{
			Name = name;
			Level = level;
			Message = message;
			Args = args;
			OverloadId = 7;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, IFormatProvider formatProvider, [Localizable(false)] string message, object argument)
		{
			Name = name;
			Level = level;
			FormatProvider = formatProvider;
			Message = message;
			Value = argument;
			OverloadId = 8;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, [Localizable(false)] string message, object argument)
		{
			Name = name;
			Level = level;
			Message = message;
			Value = argument;
			OverloadId = 9;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, IFormatProvider formatProvider, [Localizable(false)] string message, object argument1, object argument2)
		{
			Name = name;
			Level = level;
			FormatProvider = formatProvider;
			Message = message;
			Value = argument1;
			Value2 = argument2;
			OverloadId = 10;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, [Localizable(false)] string message, object argument1, object argument2)
		{
			Name = name;
			Level = level;
			Message = message;
			Value = argument1;
			Value2 = argument2;
			OverloadId = 11;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, IFormatProvider formatProvider, [Localizable(false)] string message, object argument1, object argument2, object argument3)
		{
			Name = name;
			Level = level;
			FormatProvider = formatProvider;
			Message = message;
			Value = argument1;
			Value2 = argument2;
			Value3 = argument3;
			OverloadId = 12;
		}
        public PRIVIVANLogInfo(string name, NLog.LogLevel level, [Localizable(false)] string message, object argument1, object argument2, object argument3)
		{
			Name = name;
			Level = level;
			Message = message;
			Value = argument1;
			Value2 = argument2;
			Value3 = argument3;
			OverloadId = 13;
		}
	}
	#endregion
}
