/*
 * State contract that exposes tool data, configuration and the selected ECU, and creates ECUs by
 * name.
 */
using GarriTec.Data;
using GarriTec.Ecus;

namespace GarriTec {
    public interface IToolState {
        IToolData ToolData { get; }
        IToolConfig Configuration { get; }
        Ecu SelectedEcu { get; }
        Ecu CreateEcu(string name);
    }
}
