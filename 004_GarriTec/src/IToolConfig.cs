/*
 * Application settings contract covering recording, caching, unit system, user folders, update
 * state, CSV options and database locations. Database connection strings and paths are held as
 * SecureString values keyed by DataBaseType.
 */
using System;
using System.Collections.Generic;
using System.Security;

using PRIVIVAN.DNL2.Core.Collections;

using GarriTec.Data.UnitEngine;

namespace GarriTec {
    public interface IToolConfig {
        Type EndPointType { get; }
        int DefaultDeviceIndex { get; }

        AvailableUnitSystem CurrentUnitSystem { get; set; }

        int RecordingLength { get; set; }
        int RecordingTickStep { get; set; }
        Double RecordingPlayBackSpeed { get; set; }

        Int32 DataRequestDefInterval { get; set; }

        int CacheSleepTime { get; set; }
        int CacheNumThreads { get; set; }
        int CacheNumItemsToLoad { get; set; }

        SuperOptions SuperOptions { get; set; }

        /// <summary>
        /// The connection strings come back as a mutable Dictionary, while DatabasePaths below is
        /// exposed read-only.
        /// </summary>
        Dictionary<DataBaseType, SecureString> DatabaseConnectionStrings { get; }

        string ServerCalibrationURL { get; }
        string PrinterDeviceInfo { get; set; }

        string UserDataPath { get; }
        string UserSharedDataPath { get; }
        string UserSaveDataPath { get; }
        string UserReportsPath { get; }
        string UserLastReportPath { get; }
        string UserPendingReportPath { get; }
        string UserUpdatesPath { get; }

        string SecureSettingsPath { get; }

        ReadOnlyDictionary<DataBaseType, SecureString> DatabasePaths { get; }
        string TempPath { get; }

        Boolean UpdatesPending { get; set; }
        String UpdateManifestFile { get; }

        String DataGroupFile { get; }

        bool DatabaseOverridden { get; set; }

        /// <summary>
        /// Takes a connection string and a new path, both as SecureString, and returns a
        /// SecureString.
        /// </summary>
        SecureString UpdateDatabasePath( SecureString connectionString, SecureString newPath );
        String CSVDelimiter { get; set; }
        Boolean CSVIgnoreFirstLine { get; set; }
        void Refresh();
        /// <summary>
        /// The UserPaths argument tells it which group of folders to set up.
        /// </summary>
        void InitUserPaths( UserPaths path );
    }

    /// <summary>
    /// Reports has value 0 and General has value 1. All and ConfigDependent are set to General's
    /// value, so all three share the value 1.
    /// </summary>
    [Flags]
    public enum UserPaths {
        Reports,
        General,
        All = General,
        ConfigDependent = All
    }
}
