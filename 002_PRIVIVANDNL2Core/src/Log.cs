/*
 * Moves logging off the calling threads: every PRIVIVANLog method wraps its level and arguments in
 * a PRIVIVANLogInfo and hands it to Log.QueueLogInfo instead of calling NLog. Log keeps a
 * name-keyed cache of PRIVIVANLog objects, a concurrent queue, an auto-reset event and one writer
 * thread, all created together in its static constructor on first use. QueueLogInfo enqueues and
 * signals, and the writer thread wakes and drains the queue in FIFO order. Each entry goes to
 * LogInfo, which finds the NLog Logger by the entry's name under the cache lock and picks the
 * matching NLog call by OverloadId. When the WinForms application exits, a flag stops the writer,
 * which gets one second to end before it is aborted.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using NLog;

namespace PRIVIVAN.DNL2.Core
{
    /// <summary>
    /// Front end only: every method here builds one entry and queues it, and none of them touches
    /// the NLog property. The Logger that finally writes the entry is found by Name in Log's cache,
    /// so the Logger given to the constructor is the one used only when it is the instance cached
    /// under that same name, as it is for objects made by Log.GetLog.
    /// </summary>
    public class PRIVIVANLog
    {
        /// <summary>
        /// Copied onto every queued entry as its key into Log's cache; the private setter keeps it
        /// fixed after construction, and the cache only ever adds entries, so all entries from one
        /// instance resolve to the same Logger.
        /// </summary>
        public string Name { get; private set;}
        /// <summary>
        /// Inside this class the simple name NLog means this property, not the namespace, which is
        /// why the level constants below are written with global::NLog.
        /// </summary>
        public Logger NLog { get; private set; }

        /// <summary>
        /// Stores both values as given, with no checks; Name must be a key in Log's cache for
        /// LogInfo to find a Logger for the queued entries, which holds for instances from
        /// Log.GetLog.
        /// </summary>
        public PRIVIVANLog(string name, Logger log)
        {
            Name = name;
            NLog = log;
        }

        /// <summary>
        /// Each overload picks a PRIVIVANLogInfo constructor of the same shape, and that choice
        /// fixes the NLog call made later in LogInfo.
        /// </summary>
        public void Log<T>(LogLevel level, T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo (Name, level, value ) ); }
        /// <summary>
        /// Every call in this class is spelled global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo because
        /// inside PRIVIVANLog the bare name Log would bind to these Log method overloads rather
        /// than to the Log class.
        /// </summary>
        public void Log<T>(LogLevel level, IFormatProvider formatProvider, T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, level, formatProvider, value ) ); }
        /// <summary>
        /// The generator is queued, not run here; if NLog invokes it, that happens later on the
        /// writer thread, so it reads whatever its captured state holds at that time.
        /// </summary>
        public void Log(LogLevel level, LogMessageGenerator messageFunc) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, level, messageFunc ) ); }
        /// <summary>
        /// The Exception object itself is queued and stays referenced until the writer thread
        /// reaches this entry.
        /// </summary>
        public void LogException(LogLevel level, [Localizable(false)] string message, Exception exception) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo ( Name, level, message, exception ) ); }
        public void Log(LogLevel level, IFormatProvider formatProvider, [Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo ( Name, level, formatProvider, message, args ) ); }
        /// <summary>
        /// A lone string lands here, not on Log&lt;T&gt;: both overloads match string exactly and
        /// C# prefers the non-generic one, so Log(LogLevel.Info, "Ready") is queued as a message
        /// rather than as a value.
        /// </summary>
        public void Log(LogLevel level, [Localizable(false)] string message) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo ( Name, level, message ) ); }
        /// <summary>
        /// Log(level, "{0} of {1}", 3, 8) does not reach this overload, because Log&lt;TArgument1,
        /// TArgument2&gt; matches int by identity while this one needs boxing to object; this form
        /// is reached with four or more arguments, or with an explicit object[], where the tie goes
        /// to the non-generic method.
        /// </summary>
        public void Log(LogLevel level, [Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo ( Name, level, message, args ) ); }
        public void Log<TArgument>(LogLevel level, IFormatProvider formatProvider, [Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo ( Name, level, formatProvider, message, argument ) ); }
        public void Log<TArgument>(LogLevel level, [Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo ( Name, level, message, argument ) ); }
        public void Log<TArgument1, TArgument2>(LogLevel level, IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, level, formatProvider, message, argument1, argument2 ) ); }
        public void Log<TArgument1, TArgument2>(LogLevel level, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, level, message, argument1, argument2)); }
        public void Log<TArgument1, TArgument2, TArgument3>(LogLevel level, IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, level, formatProvider, message, argument1, argument2, argument3)); }
        /// <summary>
        /// Three is the largest argument count with typed overloads; a fourth argument falls
        /// through to the params object[] form above.
        /// </summary>
        public void Log<TArgument1, TArgument2, TArgument3>(LogLevel level, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, level, message, argument1, argument2, argument3)); }

        /// <summary>
        /// Trace through Fatal repeat the thirteen Log shapes with the level fixed; each queues the
        /// same entry as the Log overload that has the same parameters after the level.
        /// </summary>
        public void Trace<T>(T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Trace, value ) ); }
        public void Trace<T>(IFormatProvider formatProvider, T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, formatProvider, value)); }
        public void Trace(LogMessageGenerator messageFunc) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, messageFunc)); }
        public void TraceException([Localizable(false)] string message, Exception exception) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, message, exception)); }
        public void Trace(IFormatProvider formatProvider, [Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, formatProvider, message, args)); }
        public void Trace([Localizable(false)] string message) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, message)); }
        public void Trace([Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, message, args)); }
        public void Trace<TArgument>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, formatProvider, message, argument) ); }
        public void Trace<TArgument>([Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, message, argument)); }
        public void Trace<TArgument1, TArgument2>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, formatProvider, message, argument1, argument2) ); }
        public void Trace<TArgument1, TArgument2>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, message, argument1, argument2)); }
        public void Trace<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, formatProvider, message, argument1, argument2, argument3)); }
        public void Trace<TArgument1, TArgument2, TArgument3>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Trace, message, argument1, argument2, argument3)); }
        
        /// <summary>
        /// Nothing here tests whether Debug is enabled: each call allocates an entry and queues it,
        /// and NLog's level filtering applies only when the writer thread makes the call.
        /// </summary>
        public void Debug<T>(T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Debug, value ) ); }
        public void Debug<T>(IFormatProvider formatProvider, T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, formatProvider, value)); }
        public void Debug(LogMessageGenerator messageFunc) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, messageFunc)); }
        public void DebugException([Localizable(false)] string message, Exception exception) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, message, exception)); }
        public void Debug(IFormatProvider formatProvider, [Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, formatProvider, message, args)); }
        public void Debug([Localizable(false)] string message) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, message)); }
        public void Debug([Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, message, args)); }
        public void Debug<TArgument>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, formatProvider, message, argument) ); }
        public void Debug<TArgument>([Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, message, argument)); }
        public void Debug<TArgument1, TArgument2>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, formatProvider, message, argument1, argument2) ); }
        public void Debug<TArgument1, TArgument2>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, message, argument1, argument2)); }
        public void Debug<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, formatProvider, message, argument1, argument2, argument3)); }
        public void Debug<TArgument1, TArgument2, TArgument3>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo(new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Debug, message, argument1, argument2, argument3)); }
        
        public void Info<T>(T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, value ) );}
        public void Info<T>(IFormatProvider formatProvider, T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, formatProvider, value ) ); }
        public void Info(LogMessageGenerator messageFunc) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, messageFunc ) ); }
        public void InfoException([Localizable(false)] string message, Exception exception) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, message, exception ) ); }
        public void Info(IFormatProvider formatProvider, [Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, formatProvider, message, args ) ); }
        public void Info([Localizable(false)] string message) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, message ) ); }
        public void Info([Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, message, args ) ); }
        public void Info<TArgument>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, formatProvider, message, argument ) ); }
        /// <summary>
        /// Info("Speed {0}", 42) binds here, not to the params overload above: int converts to
        /// TArgument by identity but needs boxing to reach object, so the generic form is the
        /// better match.
        /// </summary>
        public void Info<TArgument>([Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, message, argument ) ); }
        public void Info<TArgument1, TArgument2>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, formatProvider, message, argument1, argument2 ) ); }
        public void Info<TArgument1, TArgument2>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, message, argument1, argument2 ) ); }
        public void Info<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, formatProvider, message, argument1, argument2, argument3 ) ); }
        public void Info<TArgument1, TArgument2, TArgument3>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Info, message, argument1, argument2, argument3 ) ); }

        /// <summary>
        /// Warn entries wait in the same queue as every other level, so a warning is written only
        /// after all entries queued before it.
        /// </summary>
        public void Warn<T>(T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo(Name, global::NLog.LogLevel.Warn, value ) ); }
        public void Warn<T>(IFormatProvider formatProvider, T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, formatProvider, value ) ); }
        public void Warn(LogMessageGenerator messageFunc) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, messageFunc ) ); }
        public void WarnException([Localizable(false)] string message, Exception exception) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, message, exception ) ); }
        public void Warn(IFormatProvider formatProvider, [Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, formatProvider, message, args ) ); }
        public void Warn([Localizable(false)] string message) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, message ) ); }
        public void Warn([Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, message, args ) ); }
        public void Warn<TArgument>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, formatProvider, message, argument ) ); }
        public void Warn<TArgument>([Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, message, argument ) ); }
        public void Warn<TArgument1, TArgument2>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, formatProvider, message, argument1, argument2 ) ); }
        public void Warn<TArgument1, TArgument2>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, message, argument1, argument2 ) ); }
        public void Warn<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, formatProvider, message, argument1, argument2, argument3 ) ); }
        public void Warn<TArgument1, TArgument2, TArgument3>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Warn, message, argument1, argument2, argument3 ) ); }
        
        /// <summary>
        /// An Error call returns once the entry is queued, before anything is written, so finishing
        /// this call does not mean the message has reached any NLog target.
        /// </summary>
        public void Error<T>(T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, value ) ); }
        public void Error<T>(IFormatProvider formatProvider, T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, formatProvider, value ) ); }
        public void Error(LogMessageGenerator messageFunc) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, messageFunc ) ); }
        public void ErrorException([Localizable(false)] string message, Exception exception) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, message, exception ) ); }
        public void Error(IFormatProvider formatProvider, [Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, formatProvider, message, args ) ); }
        public void Error([Localizable(false)] string message) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, message ) ); }
        public void Error([Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, message, args ) ); }
        public void Error<TArgument>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, formatProvider, message, argument ) ); }
        public void Error<TArgument>([Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, message, argument ) ); }
        public void Error<TArgument1, TArgument2>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, formatProvider, message, argument1, argument2 ) ); }
        public void Error<TArgument1, TArgument2>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, message, argument1, argument2 ) ); }
        public void Error<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, formatProvider, message, argument1, argument2, argument3 ) ); }
        public void Error<TArgument1, TArgument2, TArgument3>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Error, message, argument1, argument2, argument3 ) ); }

        /// <summary>
        /// Fatal entries get no priority; they join the queue behind earlier entries, and if the
        /// application exits first they can stay unwritten.
        /// </summary>
        public void Fatal<T>(T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, value ) ); }
        public void Fatal<T>(IFormatProvider formatProvider, T value) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, formatProvider, value ) ); }
        public void Fatal(LogMessageGenerator messageFunc) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, messageFunc ) ); }
        public void FatalException([Localizable(false)] string message, Exception exception) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, message, exception ) ); }
        public void Fatal(IFormatProvider formatProvider, [Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, formatProvider, message, args ) ); }
        public void Fatal([Localizable(false)] string message) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, message ) ); }
        public void Fatal([Localizable(false)] string message, params object[] args) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, message, args ) ); }
        public void Fatal<TArgument>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, formatProvider, message, argument ) ); }
        public void Fatal<TArgument>([Localizable(false)] string message, TArgument argument) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, message, argument ) ); }
        public void Fatal<TArgument1, TArgument2>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, formatProvider, message, argument1, argument2 ) ); }
        public void Fatal<TArgument1, TArgument2>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, message, argument1, argument2 ) ); }
        public void Fatal<TArgument1, TArgument2, TArgument3>(IFormatProvider formatProvider, [Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, formatProvider, message, argument1, argument2, argument3 ) ); }
        public void Fatal<TArgument1, TArgument2, TArgument3>([Localizable(false)] string message, TArgument1 argument1, TArgument2 argument2, TArgument3 argument3) { global::PRIVIVAN.DNL2.Core.Log.QueueLogInfo( new PRIVIVANLogInfo( Name, global::NLog.LogLevel.Fatal, message, argument1, argument2, argument3 ) ); }
    }

    /// <summary>
    /// Static hub shared by every PRIVIVANLog: owns the logger cache, the queue and the writer
    /// thread, and holds no instance state.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Read on every access to AppLog, so assigning a new name sends later AppLog calls to a
        /// different cached logger, created on first use; PRIVIVANLog objects already obtained keep
        /// their old name.
        /// </summary>
        public static string AppLogName { get; set; }
        /// <summary>
        /// Independent of AppLogName; FlashLog resolves through it in the same way on every read.
        /// </summary>
        public static string FlashLogName { get; set; }
        /// <summary>
        /// Not kept in a field; every read goes through GetLog and takes its lock, so code that
        /// logs in a tight loop can hold the returned object instead.
        /// </summary>
        public static PRIVIVANLog AppLog { get { return GetLog( AppLogName ); } } // The application's current log
        public static PRIVIVANLog FlashLog { get { return GetLog( FlashLogName ); } }
        
        /// <summary>
        /// Keys use the default, case-sensitive string comparer, so "DNL" and "dnl" are two
        /// loggers; entries are added by GetLog and nothing in this class removes them.
        /// </summary>
        static IDictionary< string, PRIVIVANLog > _logs;
        /// <summary>
        /// Runs once on first use of Log, which starts the writer thread and hooks ApplicationExit.
        /// The thread is a background thread, so a host without that exit event still ends.
        /// </summary>
        static Log()
        {
            // Subscribed in the static constructor, so the handler is attached once; WinForms
            // raises ApplicationExit when the application shuts down.
            Application.ApplicationExit += Application_ApplicationExit;
            // Both names start out the same, so AppLog and FlashLog share one PRIVIVANLog and one
            // NLog logger until one is renamed.
            AppLogName = "DEFAULT";
            FlashLogName = "DEFAULT";

            _logs = new Dictionary<string,PRIVIVANLog>();
            // Unbounded: QueueLogInfo never blocks or drops, so if callers outrun the writer the
            // queue simply grows.
            _writeQueue = new ConcurrentQueue<PRIVIVANLogInfo>();
            // Starts unsignaled, so the writer blocks until the first entry; being auto-reset,
            // several Set calls made before the writer waits collapse into one wake, and the drain
            // loop still writes every queued entry.
            _writeThreadReadEvent = new AutoResetEvent( false );
            _writeThreadShouldExit = false;
            // Started only after the queue and event are assigned, because WriteQueueThread uses
            // both as soon as it runs; starting it earlier could let it reach them while still
            // null.
            _writeThread = new Thread( WriteQueueThread );
            // The name appears in a debugger's thread list.
            _writeThread.Name = "Log Thread";
            _writeThread.IsBackground = true;
            _writeThread.Start();
        }

        /// <summary>
        /// Returns the cached PRIVIVANLog for a name, creating and caching it on first request. A
        /// later call with the same name returns the same instance.
        /// </summary>
        public static PRIVIVANLog GetLog( string name )
        {
            // _logs is a plain Dictionary, read on callers' threads and the writer thread, so
            // every use of it holds its lock.
            lock( _logs )
            {
                // A null name makes ContainsKey throw ArgumentNullException inside the lock; the
                // lock is released as the exception leaves.
                if( _logs.ContainsKey( name ) ) 
                    return _logs[ name ];

                // Inside Log no member is named NLog, so this binds to the NLog namespace.
                // Creating under the lock means two threads asking for the same new name at once
                // still get one shared instance.
                PRIVIVANLog log = new PRIVIVANLog( name, NLog.LogManager.GetLogger( name ) );
                _logs.Add( name, log );
                return log;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly reaches it; each call returns the one cached
        /// instance for this fixed name, through GetLog's lock.
        /// </summary>
        internal static PRIVIVANLog GetLibLog()
        {
            return Log.GetLog( "DNL" );
        }

        /// <summary>
        /// Same pattern under a name with spaces; NLog takes logger names as given, so rules in the
        /// NLog configuration must match this exact name.
        /// </summary>
        internal static PRIVIVANLog GetComLog()
        {
            return Log.GetLog( "Vehicle Communications" );
        }

        /// <summary>
        /// Producers enqueue from any thread; the writer thread is the only consumer.
        /// </summary>
        static ConcurrentQueue< PRIVIVANLogInfo > _writeQueue;
        static Thread _writeThread;
        /// <summary>
        /// Set by QueueLogInfo and by the exit handler; waited on only by the writer thread.
        /// </summary>
        static AutoResetEvent _writeThreadReadEvent;
        /// <summary>
        /// Written by the exit handler and read by the writer thread; it only ever goes from false
        /// to true.
        /// </summary>
        static bool _writeThreadShouldExit;

        /// <summary>
        /// Callers never wait on NLog here: the method returns as soon as the entry is queued and
        /// the event set.
        /// </summary>
        internal static void QueueLogInfo( PRIVIVANLogInfo info )
        {
            // Enqueue comes before Set: in the reverse order the writer could wake, see an empty
            // queue and go back to waiting, leaving this entry until the next call.
            _writeQueue.Enqueue( info );
            _writeThreadReadEvent.Set();
        }

        /// <summary>
        /// Runs for the thread's whole life; each pass waits for a signal, then writes until the
        /// queue looks empty, so entries added mid-drain are written in the same pass.
        /// </summary>
        static void WriteQueueThread()
        {
            // Checked here only after a full drain; the check inside the inner loop is what stops
            // a long drain early.
            while( !_writeThreadShouldExit )
            {
                // Blocks with no timeout; only a Set from QueueLogInfo or from the exit handler
                // wakes it.
                _writeThreadReadEvent.WaitOne();
                // Count is re-read each time, so a burst of, say, 50 calls that produced a single
                // wake is all written in one pass of this loop.
                while( _writeQueue.Count > 0 )
                {
                    PRIVIVANLogInfo info;
                    // Only this thread dequeues, so a non-empty Count is normally followed by a
                    // successful TryDequeue; a false result just sends the loop back to the Count
                    // check.
                    if( _writeQueue.TryDequeue( out info ) )
                    {
                        // Only this thread writes, so the NLog calls happen one at a time in queue
                        // order.
                        LogInfo( info );
                    }
                    // Once exit is requested the loop stops after the current entry; entries still
                    // queued are not written.
                    if( _writeThreadShouldExit )
                        break;
                }
            }
        }

        /// <summary>
        /// Runs on the thread raising ApplicationExit and holds it for up to one second while the
        /// writer stops.
        /// </summary>
        static void Application_ApplicationExit( object sender, EventArgs e )
        {
            _writeThreadShouldExit = true;
            // Wakes the writer if it sits in WaitOne; if it is mid-drain, it sees the flag at its
            // next check instead.
            _writeThreadReadEvent.Set();            
            // Join(1000) returns false when the thread has not ended within 1000 ms.
            if( !_writeThread.Join( 1000 ) )
            {
                // Reached only on that timeout, such as when a single NLog call runs past the
                // remaining wait.
                _writeThread.Abort();
            }
        }

        /// <summary>
        /// Called only from WriteQueueThread in this class, so it always runs on the writer thread.
        /// </summary>
        static void LogInfo( PRIVIVANLogInfo info )
        {
            // Looked up by name on the writer thread; the entry was added by GetLog when the
            // PRIVIVANLog was created, so any name seen here is already in _logs.
            Logger log;
            // Only the dictionary read is inside the lock; the NLog call below runs after it is
            // released, so a slow target does not hold up GetLog on other threads.
            lock( _logs )
                log = _logs[ info.Name ].NLog;
            // OverloadId picks the NLog call that matches the PRIVIVANLog method that queued the
            // entry; the numbers must stay in step with the PRIVIVANLogInfo constructors.
            switch( info.OverloadId )
            {
                // Cases 1 and 2 pass Value as the whole logged object; cases 8 to 13 reuse Value
                // as the first format argument, followed by Value2 and Value3.
                case 1: log.Log( info.Level, info.Value );
                    break;
                case 2: log.Log( info.Level, info.FormatProvider, info.Value );
                    break;
                // The only case that passes MessageFunc, so the generator reaches NLog only here,
                // on the writer thread.
                case 3: log.Log( info.Level, info.MessageFunc );
                    break;
                // The only case that calls LogException and the only one that reads Exception.
                case 4: log.LogException( info.Level, info.Message, info.Exception );
                    break;
                // Cases 2, 5, 8, 10 and 12 are the forms with FormatProvider; each has a twin
                // without it in 1, 7, 9, 11 and 13.
                case 5: log.Log( info.Level, info.FormatProvider, info.Message, info.Args );
                    break;
                // Message alone, with no arguments passed.
                case 6: log.Log( info.Level, info.Message );
                    break;
                // Args goes to NLog as the whole array.
                case 7: log.Log( info.Level, info.Message, info.Args );
                    break;
                case 8: log.Log( info.Level, info.FormatProvider, info.Message, info.Value );
                    break;
                case 9: log.Log( info.Level, info.Message, info.Value );
                    break;
                // Value and Value2 fill {0} and {1} of Message, formatted with FormatProvider.
                case 10: log.Log( info.Level, info.FormatProvider, info.Message, info.Value, info.Value2 );
                    break;
                case 11: log.Log( info.Level, info.Message, info.Value, info.Value2 );
                    break;
                case 12: log.Log( info.Level, info.FormatProvider, info.Message, info.Value, info.Value2, info.Value3 );
                    break;
                // Message "{0}/{1}/{2}" with values 1, 2 and 3 is written as "1/2/3".
                case 13: log.Log( info.Level, info.Message, info.Value, info.Value2, info.Value3 );
                    break;
                // Any OverloadId outside 1 to 13, including 0, writes nothing and raises no error,
                // so that entry is dropped.
                default: break;
            }
        }
    }
}
