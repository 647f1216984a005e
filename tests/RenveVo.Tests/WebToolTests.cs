using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GarriTec;
using GarriTec.Data.DataEngine;
using GarriTec.Data.UnitEngine;
using PRIVIVAN.DNL2.Core;
using Xunit;

// WebTool is one instance for the process, so tests that use it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenveVo.Tests
{
    /// <summary>
    /// The tool database, the connection and the ECU ID through WebTool, as the program uses them.
    /// </summary>
    public class WebToolTests
    {
        /// <summary>
        /// Connects to the simulated vehicle interface unless already connected.
        /// </summary>
        public static WebTool Connected()
        {
            // The instance lives for the whole process, so only the first test connects and the
            // rest reuse its device.
            if (WebTool.Instance.Device == null)
                WebTool.Instance.Connect(0);
            Assert.NotNull(WebTool.Instance.Device);
            return WebTool.Instance;
        }

        [Fact]
        public void ToolDatabaseFindsTheEcuAndLoadsItsDataItemClass()
        {
            var ecu = WebTool.Instance.SelectedEcu;
            Assert.Equal("M3D", ecu.Descriptor.Name);
            var item = ecu.Data.GetDataItemByTagName("N");
            Assert.Equal(7, item.Id);
            // The class is found by name in the data interface. Both points fit a line through
            // zero: halving the raw value halves the result, 1024 -> 28.9 and 512 -> 14.45.
            var expression = ((GarriTec.Data.ECUData<PRIVIVAN.DNL2.Core.Data.MDBDataStore>)ecu.Data).LoadFromDataInterface<IDataItemExpression>("RenveVo.DataEngine.DataItemExpression_10");
            Assert.Equal(28.9, expression.Convert(1024), 6);
            Assert.Equal(14.45, expression.Convert(512), 6);
        }

        [Fact]
        public void UnitComesFromTheUnitSystemTable()
        {
            var ecu = WebTool.Instance.SelectedEcu;
            var coolant = ecu.Data.GetDataItemByTagName("TCO");
            Assert.Equal("degC", Unit.GetUnitForDataItem(ecu, AvailableUnitSystem.Metric, coolant).Name);
            var english = Unit.GetUnitForDataItem(ecu, AvailableUnitSystem.English, coolant);
            Assert.Equal("degF", english.Name);
            // 100 degC converts to 100 * 9 / 5 + 32 = 212 degF.
            Assert.Equal(212, english.GetValue(100), 6);
        }

        [Fact]
        public void EnumTextTellsUnknownValueFromUnknownEnum()
        {
            var data = WebTool.Instance.SelectedEcu.Data;
            Assert.Equal("On", data.GetDataItemEnumValue(1, 1));
            // A known enum with an unlisted value gives a different text from an enum that does
            // not exist.
            Assert.Equal("NO ENUM VALUE", data.GetDataItemEnumValue(1, 7));
            Assert.Equal("NO ENUM", data.GetDataItemEnumValue(99, 0));
        }

        [Fact]
        public void ConnectAndReadEcuId()
        {
            WebTool tool = Connected();
            Assert.Equal("RV1001", tool.GetEcuIdItem(WebTool.ECUIDItem.CalibrationID, false, false, tool.ConvertCalibrationIdToString));
            // A VIN is 17 characters.
            Assert.Equal(17, tool.RequestECUId(WebTool.ECUIDItem.NVMYVin, 1, 500).Length);
            Assert.True(tool.ReadEngineHours(1000) > 0);
            Assert.Equal("RV1001", tool.CachedEcuId.ItemToString(WebTool.ECUIDItem.CalibrationID, true));
        }

        [Fact]
        public void FingerprintItemIsSplitIntoRecords()
        {
            WebTool tool = Connected();
            byte[] names = tool.RequestECUId(WebTool.ECUIDItem.FpCalibNamingBlifCu, 1, 500);
            // The item holds 20 records of 8 bytes; the fifth starts at byte 4 * 8 = 32.
            Assert.Equal(20 * 8, names.Length);
            byte[] fifth = tool.CachedEcuId.FingerPrint[4].fp_calib_naming_blif_cu;
            Assert.Equal(new ArraySegment<byte>(names, 4 * 8, 8), fifth);
        }

        [Fact]
        public void SavedEcuIdHoldsTheStandardItemsAndTheFingerprintRecords()
        {
            WebTool tool = Connected();
            // The temp file is deleted before the asserts, so a failing assert leaves nothing
            // behind.
            string file = Path.GetTempFileName();
            ECUIDSaver.Save(file);
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);

            Assert.Contains("\tNVMY_VIN: FMX1ENG2023000417", lines);
            byte[] names = tool.RequestECUId(WebTool.ECUIDItem.FpCalibNamingBlifCu, 1, 500);
            // Each of the 20 records must appear as its own line, in order, as the hex of its 8
            // bytes.
            Assert.Equal(Enumerable.Range(0, 20).Select(i => "\tfp_calib_naming_blif_cu: " + names.ToHexString(i * 8, 8)),
                lines.Where(line => line.StartsWith("\tfp_calib_naming_blif_cu: ")));
        }

        [Fact]
        public void DataInterfaceIsWrittenFromTheToolDatabase()
        {
            string folder = Path.Combine(Path.GetTempPath(), "DDI-" + Guid.NewGuid().ToString("N"));
            string current = Environment.CurrentDirectory;
            Directory.CreateDirectory(folder);
            // DBProcessor writes DDI.dll into the current directory, so it runs in a fresh folder
            // and the old directory is restored in finally.
            Environment.CurrentDirectory = folder;
            try
            {
                DBProcessor.Process(WebTool.Instance.Configuration.DatabaseConnectionStrings[DataBaseType.WebTool]);
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
            // The written assembly is named DDI too, so it is loaded in a domain of its own.
            AppDomain domain = AppDomain.CreateDomain("DDI", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("DDI", Path.Combine(folder, "DDI.dll"));
            // Only values passed through SetData and GetData cross the domain boundary; the boxed
            // double comes back as "converted".
            domain.DoCallBack(ConvertWithWrittenDataInterface);
            object converted = domain.GetData("converted");
            // Unloading the domain releases DDI.dll so the folder can be deleted.
            AppDomain.Unload(domain);
            Directory.Delete(folder, true);
            Assert.Equal(212.0, converted);
        }

        private static void ConvertWithWrittenDataInterface()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            Type type = Assembly.LoadFile((string)domain.GetData("DDI")).GetType("RenveVo.DataEngine.UnitConversion_1");
            // A missing type leaves "converted" null, so the assert fails in this domain.
            if (type != null)
                domain.SetData("converted", ((IUnitConversionExpression)Activator.CreateInstance(type)).ConvertData(100));
        }

        [Fact]
        public void CalibrationIdAndProgrammingDateConversions()
        {
            WebTool tool = WebTool.Instance;
            byte[] calId = tool.ConvertCalibrationIdStringToBytes("RV12");
            // The ID is padded at the front with zero bytes to six bytes; converting back drops
            // the padding.
            Assert.Equal(new byte[] { 0, 0, (byte)'R', (byte)'V', (byte)'1', (byte)'2' }, calId);
            Assert.Equal("RV12", tool.ConvertCalibrationIdToString(calId));
            // The raw date is ASCII digits in year, month, day, hour, minute, second order and is
            // read as UTC: 20230314091500 gives 2023-03-14 09:15:00.
            DateTime date = tool.ConvertRawProgrammingDate(Encoding.ASCII.GetBytes("20230314091500"));
            Assert.Equal(new DateTime(2023, 3, 14, 9, 15, 0, DateTimeKind.Utc), date);
            Assert.Equal(DateTimeKind.Utc, date.Kind);
        }
    }
}
