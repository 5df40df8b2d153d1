/*
 * A smaller WCF service contract that covers the device check, scan, the raw value list and the
 * two images, all served by DalvitraScanner.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace DalvitraScannerInterface
{
    [ServiceContract()]
    public interface DalvitraReader
    {
        [OperationContract]
        bool DeviceReady();

        [OperationContract]
        int scan();

        [OperationContract]
        List<String> getValues();

        [OperationContract]
        byte[] getFullImage();

        [OperationContract]
        byte[] getFaceImage();
    }
}
