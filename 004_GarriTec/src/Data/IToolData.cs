/*
 * Contract for reading ECU descriptors by name or all at once, and for closing the connection.
 */
using System.Collections.Generic;

namespace GarriTec.Data {
    public interface IToolData {
        void CloseDataConnection();
        ECUDescriptor GetEcuDescriptor(string name);
        bool DoesEcuExist(string name);
        IList<ECUDescriptor> GetAllEcuDescriptors();
    }
}
