/*
 * Pairs an ECU descriptor with an ECUData that reads the database named by descriptor.Database, so
 * an ECU's data source is fixed when it is constructed.
 */
using GarriTec.Data;
using GarriTec.Data.DataEngine;
using System.Security;
using PRIVIVAN.DNL2.Core;

namespace GarriTec.Ecus
{
    public class Ecu
    {
        public ECUDescriptor Descriptor { get; private set; }
        public IECUData Data { get; private set; }

        public Ecu(ECUDescriptor descriptor)
        {
            Descriptor = descriptor;
            // Creating the ECUData queries the ECU's Enums table right away, so an unreachable
            // database makes this constructor throw.
            Data = new ECUData<PRIVIVAN.DNL2.Core.Data.MDBDataStore>(descriptor.Database);
        }
    }
}
